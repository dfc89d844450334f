/*
 * Builds identifiers for this machine from Windows Management Instrumentation queries and from
 * random GUIDs. CreateUserId reads the MAC address of the first IP-enabled adapter through
 * GetNetcardMacId. It passes that address through USBaseEncDec.MD5Encrypt and Base64-encodes the
 * UTF-8 bytes of the result. Each hardware query catches any exception and returns a fixed
 * fallback string, so a failed query still yields a string.
 */
using System;
using System.Text;
using System.Management;

namespace QuadeNo {
    class USBaseIDCreator {
        /// <summary>
        /// Fallback MAC value. USBaseRegistryOperator.IsExistMachineId treats a stored machine id
        /// equal to it, ignoring case, as no id at all.
        /// </summary>
        public const string DefaultMID = "strNetcardId";

		public static string CreateGUID() {
			// Default Guid formatting gives 32 hex digits in hyphen-separated groups, 36
			// characters in all.
			string guidString = Guid.NewGuid().ToString(); 
			return guidString;
		}

		public static string CreateUserId() {
			string netcard = GetNetcardMacId();
			netcard = USBaseEncDec.MD5Encrypt(netcard);
			byte[] databyte = System.Text.Encoding.UTF8.GetBytes(netcard);

			netcard = Convert.ToBase64String(databyte);
			// An id longer than the limit is only traced, not shortened, and the caller still gets
			// the full Base64 string.
			if(netcard.Length>USDataConst.nMaxBytesLen_UserId){
                USBaseLog.TraceTip("CreateUserId() > %d", USDataConst.nMaxBytesLen_UserId);
			}
			return netcard;
		}

		protected static string GetCpuInfo() {
	        try{
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                string cpuInfo = null;
                foreach (ManagementObject mo in moc)
                {
                    // Only the first processor instance is read. With no instances the loop never
                    // runs and null is returned.
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }
				return cpuInfo;
			}catch{
				return "strCpuID";
			}
		}
		
		private static string GetHardDiskId() {
	        try{
                //获取硬盘ID
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                string hardDiskId = null;
                foreach (ManagementObject mo in searcher.Get())
                {
                    // Takes the first medium whose MediaType text equals "29". If none matches,
                    // null is returned.
                    if(mo.Properties["MediaType"].Value.ToString().Equals("29")){
                        hardDiskId = mo.Properties["SerialNumber"].Value.ToString().Trim();
                        break;
                    }
                }
				return hardDiskId;
			} catch{
				return "strHardDiskID";
			}
		}



		private static string GetHardDiskId2() {
			string hardDiskId = null;
	        try{
		        ManagementClass diskClass = new ManagementClass("Win32_DiskDrive"); 
		        ManagementObjectCollection disks = diskClass.GetInstances(); 

				foreach (ManagementObject disk in disks){ 
					hardDiskId = disk.Properties["Model"].Value.ToString().Trim() 
						+ disk.Properties["Signature"].Value.ToString().Trim(); 
					break; 
				} 
				return hardDiskId;
			} catch{
				return "HDid";
			}
		}

		protected static string GetNetcardMacId() {
            string macId = null;
	        try{
		        ManagementClass wmi = new ManagementClass("Win32_NetworkAdapterConfiguration");
		        ManagementObjectCollection mocs = wmi.GetInstances(); 
		
		        foreach (ManagementObject mo in mocs) { 
			        // Adapters without IP enabled are skipped, and the loop stops at the first
			        // enabled one.
			        if ((bool)mo["IPEnabled"] == true) {
				        macId = mo["MacAddress"].ToString().Trim();
				        mo.Dispose();
				        break; 
			        }
		        }
                if (string.IsNullOrEmpty(macId))
                {
                    macId = USBaseIDCreator.DefaultMID;
                }
                else
                {
                    // Colons are stripped, so "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E".
                    macId = macId.Replace(":", "");
                }
                return macId;
		    } catch{
				macId = USBaseIDCreator.DefaultMID;
				return macId;
			}
		}
    }
}
