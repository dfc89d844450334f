/*
 * Reads and writes this program's settings, machine id and installed-product records under a fixed
 * Software subkey of the hkeyRoot and hkeyUserRoot keys. Readers reopen the hive with
 * RegistryKey.OpenBaseKey and try the 32-bit view first, then the 64-bit view, so a value in
 * either view is found. Writers instead walk or create the key path on the key object passed in.
 * Missing values fall back to defaults, empty strings or false, and registry exceptions are mostly
 * logged and swallowed. Times are stored as one DWORD holding hour*100+minute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace QuadeNo
{
	#region UpdateRegistry class
	class USBaseRegistryOperator
    {
        /// <summary>
        /// Hour handed out by the previous GetDefaultCheckTime call. It is -1 until the first call
        /// and is shared by all callers in the process.
        /// </summary>
        protected static int nLastHour = -1;

		public static bool GetSettingInfo(USDataSettingMessage msgInfo, USDataSettingUpdate updateInfo)
        {
            // Each missing value falls back to a default. The time defaults are random, so before
            // InitSettingInfo has stored them, two calls can return different times.
            msgInfo.DispMode = (int)GetRegDwordData(USDataConst.hkeyUserRoot, "", "MessageMode", false, USDataSettingMessage.DISP_MODE_DISP);
            uint dispTime = GetRegDwordData(USDataConst.hkeyUserRoot, "", "MessageTime", false, GetDefaultCheckTime());
            // A stored 1430 decodes to Hour 14 and Minute 30.
            msgInfo.DispTime.Hour = (int)(dispTime / 100);
            msgInfo.DispTime.Minute = (int)(dispTime % 100);

            updateInfo.ActionMode = (int)GetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateMode", false, (uint)USDataSettingUpdate.USActionModeIdCheck.USACTION_MODE_IND_CHECK);
            updateInfo.CheckDay = (int)GetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateDate", false, (uint)USDataSettingUpdate.USDayIdCheck.USDAY_EVERYDAY);
            uint updateTime = GetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateTime", false, GetDefaultCheckTime());
            updateInfo.CheckTime.Hour = (int)(updateTime / 100);
            updateInfo.CheckTime.Minute = (int)(updateTime % 100);

            // Always true, because read failures have already become defaults inside
            // GetRegDwordData.
            return true;
        }

        /// <summary>
        /// Writes a default only for values not present in either view, so existing user settings
        /// are kept. Each time default is drawn separately, and nLastHour keeps MessageTime and
        /// UpdateTime on different hours.
        /// </summary>
        public static void InitSettingInfo()
        {
            if (!IsExist(USDataConst.hkeyUserRoot, "", "MessageMode"))
            {
                uint dispMode = USDataSettingMessage.DISP_MODE_DISP;
                SetRegDwordData(USDataConst.hkeyUserRoot, "", "MessageMode", dispMode, false);
            }

            if (!IsExist(USDataConst.hkeyUserRoot, "", "MessageTime"))
            {
                uint dispTime_ft = GetDefaultCheckTime();
                SetRegDwordData(USDataConst.hkeyUserRoot, "", "MessageTime", dispTime_ft, false);
            }

            if (!IsExist(USDataConst.hkeyUserRoot, "", "UpdateMode"))
            {
                uint updateMode = (uint)USDataSettingUpdate.USActionModeIdCheck.USACTION_MODE_IND_CHECK;
                SetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateMode", updateMode, false);
            }

            if (!IsExist(USDataConst.hkeyUserRoot, "", "UpdateDate"))
            {
                uint updateDate = (uint)USDataSettingUpdate.USDayIdCheck.USDAY_EVERYDAY;
                SetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateDate", updateDate, false);
            }

            if (!IsExist(USDataConst.hkeyUserRoot, "", "UpdateTime"))
            {
                uint updateTime_ft = GetDefaultCheckTime();
                SetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateTime", updateTime_ft, false);
            }

        }

        public static void InitMachineId()
        {
            // A stored id equal to USBaseIDCreator.DefaultMID counts as missing, so it is replaced
            // by a fresh GUID.
            if (!IsExistMachineId())
            {
                string strMID = null;
                strMID = USBaseIDCreator.CreateGUID();
                SaveMachineId(strMID);
            }
        }

        public static bool HaveProducts() {
			string[] items;
			bool ret;
			// hkeyRoot is checked first. hkeyUserRoot is read only when hkeyRoot has no Products
			// subkeys in either view.
			ret = GetSubKeys(USDataConst.hkeyRoot, "Products", out items);
			if(ret && items.Length>0){
				return true;
			}

			items = null;
			ret = GetSubKeys(USDataConst.hkeyUserRoot, "Products", out items);
            if (ret && items.Length > 0)
            {
                return true;
            }
            return false;
        }

        public static string GetProductPath(string strProductId)
        {
            // The hkeyRoot entry wins. hkeyUserRoot is consulted only when that entry is missing
            // or empty.
            string ret = GetRegStringData(USDataConst.hkeyRoot, "Products\\"+strProductId, "InstallDir", false);
            if (string.IsNullOrEmpty(ret))
            {
                ret = GetRegStringData(USDataConst.hkeyUserRoot, "Products\\"+strProductId, "InstallDir", false);
            }
            if (string.IsNullOrEmpty(ret))
            {
                ret = "";
            }

			return ret;
        }

		public static bool GetProductsInfo(USDataSendUpdateCheck dataRequest)
        {
            bool bRet = false, bRet2 = false;

            // Cleared once here so that both per-root passes below append to one list. A product
            // id present under both roots is therefore added twice.
            dataRequest.products.Clear();
            bRet = GetProductsInfo(dataRequest, USDataConst.hkeyRoot);
            bRet2 = GetProductsInfo(dataRequest, USDataConst.hkeyUserRoot);

            // True when either root has at least one subkey under Products, even if every entry
            // was then skipped.
            return (bRet || bRet2);
        }

		/// <summary>
		/// Appends the Products subkeys of one root to dataRequest.products without clearing the
		/// list. The public overload does the clearing.
		/// </summary>
		protected static bool GetProductsInfo(USDataSendUpdateCheck dataRequest, RegistryKey hKey) {
			bool ret = false;
			const string c_subKey_products = "Products";
			string[] items = null;
			ret = GetSubKeys(hKey, c_subKey_products, out items);
			if (ret) {
                for (int i = 0; i < items.Length; i++)
                {


                    USDataSendUpdateCheck.USProduct product = new USDataSendUpdateCheck.USProduct();
					product.Id = items[i];

                    // Subkeys with an empty name, or without a ProductVersion value, are left out
                    // of the request.
                    if (string.IsNullOrEmpty(product.Id))
                    {
						continue;
					}
					// Read from Products\<id> under the same root hKey, searched in both views.
					product.Version = GetRegStringData(hKey, c_subKey_products+"\\"+items[i], "ProductVersion", false);
					if(string.IsNullOrEmpty(product.Version)){
						continue;
					}
					// License is always sent empty.
					product.License = "";
					if(string.IsNullOrEmpty(product.License))
						product.License = "";
					product.InstallPath = GetRegStringData(hKey, c_subKey_products+"\\"+items[i], "InstallDir", false);
					if(string.IsNullOrEmpty(product.InstallPath))
						product.InstallPath = "";

					dataRequest.products.Add(product);
				}
			}

			return ret;
		}

		public static string GetProductVersion(string strProductId)
        {
            // Same hkeyRoot-then-hkeyUserRoot lookup as GetProductPath. Like GetBaseVersion, it
            // returns "" rather than null when neither root has the value.
            string ret = GetRegStringData(USDataConst.hkeyRoot, "Products\\"+strProductId, "ProductVersion", false);
            if (string.IsNullOrEmpty(ret))
            {
                ret = GetRegStringData(USDataConst.hkeyUserRoot, "Products\\"+strProductId, "ProductVersion", false);
            }
            if (string.IsNullOrEmpty(ret))
            {
                ret = "";
            }

			return ret;
        }

        public static string GetBaseVersion(string strProductId)
        {
            string ret = GetRegStringData(USDataConst.hkeyRoot, "Products\\"+strProductId, "BaseVersion", false);
            if (string.IsNullOrEmpty(ret))
            {
                ret = GetRegStringData(USDataConst.hkeyUserRoot, "Products\\"+strProductId, "BaseVersion", false);
            }
            if (string.IsNullOrEmpty(ret))
            {
                ret = "";
            }

			return ret;
        }

		public static bool SaveMachineId(string machineId)	{
            // Written only under hkeyUserRoot, which is also the only place GetMachineId reads.
            return SetRegStringData(USDataConst.hkeyUserRoot, "", "UMID", machineId, false);
		}
		
		public static string GetMyInstallPath()
        {
			// An empty item name reads the default, unnamed value of the fixed key.
			string ret = GetRegStringData(USDataConst.hkeyRoot, "", "", false);
            if (string.IsNullOrEmpty(ret))
            {
				ret = "";
			}

			return ret;
		}

		public static string GetMyVersion()
        {
			// Version and ProductID are read only under hkeyRoot, never under hkeyUserRoot.
			string ret = GetRegStringData(USDataConst.hkeyRoot, "", "Version", false);
            if (string.IsNullOrEmpty(ret))
            {
				ret = "";
			}

			return ret;
		}

        public static string GetMyProductID()
        {
            string ret = GetRegStringData(USDataConst.hkeyRoot, "", "ProductID", false);
            if (string.IsNullOrEmpty(ret))
            {
                ret = "";
            }

            return ret;
        }

        public static string GetMachineId()
        {
            string ret = GetRegStringData(USDataConst.hkeyUserRoot, "", "UMID", false);
            if (string.IsNullOrEmpty(ret)) ret = "";

            return ret;
		}

		public static bool IsExistMachineId() {
			string strMID = GetMachineId();
			bool retval = !string.IsNullOrEmpty(strMID);
			if(retval) {
				// The comparison ignores case, so any casing of the fallback constant still counts
				// as no id.
				retval = (string.Compare(strMID, USBaseIDCreator.DefaultMID, true)!=0);
			}

			return retval;
		}

		public static bool SaveSettingInfo(USDataSettingMessage msgInfo, USDataSettingUpdate updateInfo)
        {
            bool ret = true;
			// Using &= rather than && makes every write run even after one fails. The result is
			// false if any write failed.
			ret &= SetRegDwordData(USDataConst.hkeyUserRoot, "", "MessageMode",
                Convert.ToUInt32(msgInfo.DispMode), false);
			ret &= SetRegDwordData(USDataConst.hkeyUserRoot, "", "MessageTime",
                Convert.ToUInt32((msgInfo.DispTime.Hour*100+msgInfo.DispTime.Minute)), false);
			
			ret &= SetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateMode",
                Convert.ToUInt32(updateInfo.ActionMode), false);
            ret &= SetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateDate",
                Convert.ToUInt32(updateInfo.CheckDay), false);
			ret &= SetRegDwordData(USDataConst.hkeyUserRoot, "", "UpdateTime",
                Convert.ToUInt32((updateInfo.CheckTime.Hour*100+updateInfo.CheckTime.Minute)), false);

            return ret;
        }

		public static string GetDisplayedMsgIdList()
        {
            // DisplayedDataId is stored as one string under hkeyUserRoot, and an absent value
            // reads as "".
            string ret = GetRegStringData(USDataConst.hkeyUserRoot, "", "DisplayedDataId", false);
            if (ret == null)
            {
				ret = "";
            }

            return ret;
        }

		public static bool SaveDisplayedMsgIdList(string strMsgList) {
			// Overwrites the whole stored list in one write.
			bool ret = SetRegStringData(USDataConst.hkeyUserRoot, "", "DisplayedDataId", strMsgList, false);
			return ret;
		}

		public static void RemoveAllKeyItems()
        {
			// RemoveSubKeyTree ignores exceptions, so a tree absent under one root does not stop
			// removal under the other.
			RemoveSubKeyTree(USDataConst.hkeyRoot, "Software\\Zallevel\\UpdateService");
			RemoveSubKeyTree(USDataConst.hkeyUserRoot, "Software\\Zallevel\\UpdateService");
        }

		public static bool GetUpdateTestModeSetting()
        {
			// Both test-mode getters read the same TestMode value, and any nonzero DWORD means on.
			uint testMode = GetRegDwordData(USDataConst.hkeyUserRoot, "", "TestMode", false, 0);

            return (testMode != 0);
        }
        
        public static bool GetMessageTestModeSetting()
        {
			uint testMode = GetRegDwordData(USDataConst.hkeyUserRoot, "", "TestMode", false, 0);

            return (testMode != 0);
        }

        protected static uint GetDefaultCheckTime() {
			// Seeded from the clock. Next(10,18) excludes 18, so the hour runs from 10 to 17 and
			// the minute is always 0; hour 14 gives 1400.
			Random rd = new Random((int)(DateTime.Now.Ticks+99));
			int nHour=rd.Next(10,18);
			// Redraws while the hour equals the previous call's hour, so two calls in a row never
			// return the same time.
			while(nLastHour==nHour){
				nHour = rd.Next(10,18);
			}
			nLastHour = nHour;
			int nMinute = 0;

            return (uint)(nHour*100 + nMinute);
		}

        //------------------------------------------------------ 
        // protected registry operation method
        //------------------------------------------------------

        protected static string GetRegStringData(RegistryKey hklm, string strSubKey, string strItemName, bool bEncrypted)
        {
            string retval;
            // The 32-bit view is tried first. A value that is absent, empty or unreadable there is
            // then looked for in the 64-bit view, and if both fail the result is string.Empty,
            // never null.
            if (GetRegStringData(hklm, RegistryView.Registry32, strSubKey, strItemName, bEncrypted, out retval))
            {
                return retval;
            }
            else if (GetRegStringData(hklm, RegistryView.Registry64, strSubKey, strItemName, bEncrypted, out retval))
            {
                return retval;
            }
            else
            {
                return string.Empty;
            }
        }

        protected static uint GetRegDwordData(RegistryKey hklm, string strSubKey, string strItemName, bool bEncrypted, uint dwDefault)
        {
            uint retval;
            // Same 32-then-64 order. dwDefault is returned when neither view yields a parsable
            // value.
            if (GetRegDwordData(hklm, RegistryView.Registry32, strSubKey, strItemName, bEncrypted, out retval))
            {
                return retval;
            }
            else if (GetRegDwordData(hklm, RegistryView.Registry64, strSubKey, strItemName, bEncrypted, out retval))
            {
                return retval;
            }
            else
            {
                return dwDefault;
            }
        }

        protected static bool SetRegDwordData(RegistryKey software, string strSubKey, string strItemName, uint dwValue, bool bEncrypt)
        {
            // root is remembered so that the caller's key is never closed; only keys opened here
            // are closed.
            RegistryKey root = software, aimDir = null;
            try
            {
                // Splits into three segments, and each is opened writable or created in turn. Each
                // intermediate key is closed once the next one replaces it.
                string[] subkeys = "Software\\Zallevel\\UpdateService".Split('\\');
                foreach (var item in subkeys)
                {
                    // OpenSubKey with true requests write access. A null result means the segment
                    // does not exist yet, so CreateSubKey makes it.
                    var subKeysoft = software.OpenSubKey(item, true);
                    if (subKeysoft == null)
                    {
                        subKeysoft = software.CreateSubKey(item);
                        if (subKeysoft == null)
                        {
                            // Returning here still runs finally, which closes the partly walked
                            // key.
                            return false;
                        }
                        if (software != root) software.Close();
                        software = subKeysoft;
                    }
                    else
                    {
                        if (software != root) software.Close();
                        software = subKeysoft;
                    }
                }
                aimDir = software;
                // An empty strSubKey writes directly into the fixed key. Otherwise the subkey is
                // opened writable or created.
                if (strSubKey.Length > 0)
                {
                    aimDir = software.OpenSubKey(strSubKey, true);
                    if (aimDir == null)
                    {
                        aimDir = software.CreateSubKey(strSubKey);
                    }
                    if (aimDir == null) return false;
                }

                if (bEncrypt)
                {
                    aimDir.SetValue(strItemName, dwValue, RegistryValueKind.DWord);
                }
                else //use RegData as default
                {
                    aimDir.SetValue(strItemName, dwValue, RegistryValueKind.DWord);
                }

                return true;
            }
            catch (Exception e)
            {
                // Exceptions such as denied write access are logged through TraceError and turned
                // into false.
                USBaseLog.TraceError("USBaseRegistryOperator.SetRegDwordData:{0}", e.Message);
                return false;
            }
            finally
            {
                // aimDir equals software when no subkey was used, so it is closed only when it is
                // a separate key. The walked key is then closed unless it is still the caller's
                // root.
                if (aimDir != null && aimDir != software) aimDir.Close();
                if (software != root) software.Close();
            }
        }

        protected static bool GetSubKeys(RegistryKey hklm, string strSubKey, out string[] subkeyNames)
        {
            // Names from both views are merged and duplicates removed. The out array is never
            // null, and the result is false when it is empty.
            subkeyNames = GetSubKeys(hklm, RegistryView.Registry32, strSubKey).Concat(GetSubKeys(hklm, RegistryView.Registry64, strSubKey)).Distinct().ToArray();

            return subkeyNames.Length != 0;
        }

        protected static bool SetRegStringData(RegistryKey software, string strSubKey, string strItemName, string strValue, bool bEncrypt)
        {
            RegistryKey root = software, aimDir = null;
            try
            {
                // Same key walk as SetRegDwordData; only the stored value type differs.
                string[] subkeys = "Software\\Zallevel\\UpdateService".Split('\\');
                foreach (var item in subkeys)
                {
                    var subKeysoft = software.OpenSubKey(item, true);
                    if (subKeysoft == null)
                    {
                        subKeysoft = software.CreateSubKey(item);
                        if (subKeysoft == null)
                        {
                            return false;
                        }
                        if (software != root) software.Close();
                        software = subKeysoft;
                    }
                    else
                    {
                        if (software != root) software.Close();
                        software = subKeysoft;
                    }
                }
                aimDir = software;
                if (strSubKey.Length > 0)
                {
                    aimDir = software.OpenSubKey(strSubKey, true);
                    if (aimDir == null)
                    {
                        aimDir = software.CreateSubKey(strSubKey);
                    }
                    if (aimDir == null) return false;
                }

                // Encryption is applied only to non-empty values; an empty string is stored
                // unchanged.
                if(bEncrypt && strValue.Length>0){
                    aimDir.SetValue(strItemName, USBaseEncDec.MD5Encrypt(strValue));
                }else{
                    // Passing a string to SetValue stores a REG_SZ value.
                    aimDir.SetValue(strItemName, strValue);
                }

                return true;
            }
            catch (Exception e)
            {
                USBaseLog.TraceError("USBaseRegistryOperator.SetRegStringData:{0}", e.Message);
                return false;
            }
            finally
            {
                if (aimDir != null && aimDir != software) aimDir.Close();
                if (software != root) software.Close();
            }
        }

		protected static bool IsExist(RegistryKey hkml, string strSubKey, string strItemName) {
            // True when the value name exists in either view.
            return IsExist(hkml, RegistryView.Registry32, strSubKey, strItemName) || IsExist(hkml, RegistryView.Registry64, strSubKey, strItemName);
		}

        protected static void RemoveSubKeyTree(RegistryKey hKeyRoot, string strSubKey)
        {
            try
            {
                // Deletes on the passed key directly, not through an OpenBaseKey view. Errors such
                // as a missing subkey are swallowed.
                hKeyRoot.DeleteSubKeyTree(strSubKey);
            }
            catch (Exception) {

            }
        }

        protected static bool GetRegStringData(RegistryKey hklm, RegistryView view, string strSubKey, string strItemName, bool bEncrypted, out string retval)
        {
            retval = string.Empty;
            try
            {
                // Any key other than Registry.LocalMachine maps to the current-user hive. Because
                // hklm is reassigned, the using disposes the newly opened base key, not the
                // caller's.
                using (hklm = RegistryKey.OpenBaseKey(hklm == Registry.LocalMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, view))
                {
                    using (RegistryKey software = hklm.OpenSubKey("Software\\Zallevel\\UpdateService"))
                    {
                        // If the fixed key is missing in this view, false lets the caller try the
                        // other view.
                        if (software == null) return false;
                        RegistryKey aimDir = software;
                        if (strSubKey.Length > 0)
                        {
                            // A non-empty strSubKey is opened read-only beneath the fixed key.
                            aimDir = software.OpenSubKey(strSubKey);
                            if (aimDir == null) return false;
                        }
                        string s = aimDir.GetValue(strItemName)?.ToString();
                        if (aimDir != software) aimDir.Close();
                        // An empty or missing value is reported as not found, so the caller moves
                        // on to the other view.
                        if (string.IsNullOrEmpty(s)) return false;
                        retval = bEncrypted && s.Length> 0 ? USBaseEncDec.MD5Decrypt(s) : s;

                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                USBaseLog.TraceError("USBaseRegistryOperator.GetRegStringData:{0}", e.Message);
                return false;
            }
        }

        private static bool GetRegDwordData(RegistryKey hklm, RegistryView view, string strSubKey, string strItemName, bool bEncrypted, out uint retval)
        {
            // retval stays 0 whenever false is returned.
            retval = 0;
            try
            {
                using (hklm = RegistryKey.OpenBaseKey(hklm == Registry.LocalMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, view))
                {
                    using (RegistryKey software = hklm.OpenSubKey("Software\\Zallevel\\UpdateService"))
                    {
                        if (software == null) return false;
                        RegistryKey aimDir = software;
                        if (strSubKey.Length > 0)
                        {
                            aimDir = software.OpenSubKey(strSubKey);
                            if (aimDir == null) return false;
                        }

                        try
                        {
                            // The value is read as text and parsed, so a REG_SZ such as "1400" is
                            // accepted too. Text that does not parse as a uint gives false. A
                            // DWORD above 2147483647 comes back as a negative Int32, so it also
                            // fails.
                            string s = aimDir.GetValue(strItemName)?.ToString();
                            if (string.IsNullOrEmpty(s)) return false;
                            retval = Convert.ToUInt32(s);

                            return true;
                        }
                        catch (Exception) {
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                USBaseLog.TraceError("USBaseRegistryOperator.GetRegDwordData:{0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Lazy iterator: the registry is read only when the caller enumerates it, which the
        /// ToArray in GetSubKeys forces.
        /// </summary>
        private static IEnumerable<string> GetSubKeys(RegistryKey hklm, RegistryView view, string strSubKey)
        {
            // Names are gathered inside the try and yielded afterwards, because C# allows no yield
            // return inside a try block that has a catch clause. After an exception the sequence
            // is empty.
            string[] subkeyNames = new string[0];
            try
            {
                using(hklm = RegistryKey.OpenBaseKey(hklm == Registry.LocalMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, view))
                {
                    using (RegistryKey software = hklm.OpenSubKey("Software\\Zallevel\\UpdateService"))
                        {
                            // yield break leaves the sequence empty when the fixed key or the
                            // subkey is missing in this view.
                            if (software == null) yield break;
                            RegistryKey aimKey = software;
                            if (strSubKey.Length > 0)
                            {
                                aimKey = software.OpenSubKey(strSubKey);
                                if (aimKey == null) yield break;
                            }
                            subkeyNames = aimKey.GetSubKeyNames();
                            if (aimKey != software) aimKey.Close();
                        }
                }
            }
            catch (System.Exception e)
            {
                USBaseLog.TraceError("USBaseRegistryOperator.GetSubKeys:{0}", e.Message);
            }
            foreach (var name in subkeyNames)
            {
                yield return name;
            }
        }

        private static bool IsExist(RegistryKey hklm, RegistryView view, string strSubKey, string strItemName)
        {
            try
            {
                bool retval = false;
                using (hklm = RegistryKey.OpenBaseKey(hklm == Registry.LocalMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, view))
                {
                    using (RegistryKey software = hklm.OpenSubKey("Software\\Zallevel\\UpdateService"))
                    {
                        if (software == null) return false;
                        RegistryKey aimKey = software;
                        if (strSubKey.Length > 0)
                        {
                            aimKey = software.OpenSubKey(strSubKey);
                            if (aimKey == null) return false;
                        }
                        // Only value names are checked here, not subkey names.
                        string[] items = aimKey.GetValueNames();
                        foreach (string s in items)
                        {
                            // string.Equals is ordinal and case-sensitive here, so a value name
                            // that differs only in letter case is not matched.
                            if (string.Equals(s, strItemName))
                            {
                                retval = true;
                                return retval;
                            }
                        }

                        return retval;
                    }
                }
            }
            catch (System.Exception e)
            {
                USBaseLog.TraceFuncException("USBaseRegistryOperator.IsExist:{0}", e.Message);
                return false;
            }
        }
        #endregion

        #region advanced GetRegData

        //从注册表读取数据，并判断键值是否为REG_DWORD类型
        public static bool GetRegData(string strKey, string strName, ref uint dwResult)
        {
            // strKey must look like "HKLM\\Software\\Sub" or "HKCU\\...". The 32-bit view is tried
            // before the 64-bit one, and dwResult keeps its old value when both fail.
            return GetRegData(RegistryView.Registry32, strKey, strName, ref dwResult) || GetRegData(RegistryView.Registry64, strKey, strName, ref dwResult);
        }

        protected static bool GetRegData(RegistryView view, string strKey, string strName, ref uint dwResult) {
            if (string.IsNullOrEmpty(strKey))
            {
                return false;
            }

            RegistryKey hklm = null;
            int nSepIndex = strKey.IndexOf('\\');
            // The text before the first backslash names the hive. After Trim and ToUpper, only
            // HKLM or HKCU is accepted, and anything else returns false.
            string key = strKey.Substring(0, nSepIndex);
            key = key.Trim();
            key = key.ToUpper();
            if (string.Compare("HKLM", key) == 0)
            {
                hklm = Registry.LocalMachine;
            }
            else if (string.Compare("HKCU", key) == 0)
            {
                hklm = Registry.CurrentUser;
            }
            else
            {
                return false;
            }

            string strRegSubKey = strKey.Substring(nSepIndex + 1);
            if (strRegSubKey.Length > 0)
            {
                // One trailing backslash is removed, so "HKCU\\Software\\App\\" gives the subkey
                // "Software\\App". An empty remainder means the hive root itself.
                if (string.Equals(strRegSubKey.Substring(strRegSubKey.Length - 1), "\\"))
                {
                    strRegSubKey = strRegSubKey.Substring(0, strRegSubKey.Length - 1);
                }
            }

            try
            {
                // The hive chosen above is reopened in the requested view before the subkey is
                // opened read-only.
                using (hklm = RegistryKey.OpenBaseKey(hklm == Registry.LocalMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, view))
                {
                    using (var software = string.IsNullOrEmpty(strRegSubKey) ? hklm : hklm.OpenSubKey(strRegSubKey))
                    {
                        if (software == null)
                        {
                            return false;
                        }

                        try
                        {
                            // Only a REG_DWORD counts. GetValueKind throws when the value is
                            // absent; that is logged and ends in the false below.
                            if (software.GetValueKind(strName) == RegistryValueKind.DWord)
                            {
                                // Conversion goes through the text form, so a DWORD above
                                // 2147483647, returned as a negative Int32, fails and is logged.
                                dwResult = Convert.ToUInt32(software.GetValue(strName).ToString());
                                return true;
                            }
                        }
                        catch (Exception e)
                        {
                            USBaseLog.TraceFuncException("USBaseRegistryOperator.GetRegData:{0}", e.Message);
                            //Note: it won't return
                        }
                    }
                }
            }
            catch (Exception) {
                return false;
            }

            // Reached when the value exists but is not a DWORD, or after a logged exception.
            return false;
        }


        //从注册表中读取字符串数据
        public static bool GetRegData(string strKey, string strName, out string strResult)
        {
            // Same path rules as the DWORD overload. Each view attempt resets strResult to "", so
            // when both fail it is left empty.
            return GetRegData(RegistryView.Registry32, strKey, strName, out strResult) || GetRegData(RegistryView.Registry64, strKey, strName, out strResult);
        }
        protected static bool GetRegData(RegistryView view, string strKey, string strName, out string strResult)
        {
            RegistryKey hklm = null;
            strResult = "";

            int nSepIndex = strKey.IndexOf('\\');
            string key = strKey.Substring(0, nSepIndex);
            key = key.Trim();
            key = key.ToUpper();
            if (string.Compare("HKLM", key) == 0)
            {
                hklm = Registry.LocalMachine;
            }
            else if (string.Compare("HKCU", key) == 0)
            {
                hklm = Registry.CurrentUser;
            }
            else
            {
                return false;
            }

            string strRegSubKey = strKey.Substring(nSepIndex + 1);
            if (strRegSubKey.Length > 0)
            {
                if (string.Equals(strRegSubKey.Substring(strRegSubKey.Length - 1), "\\"))
                {
                    strRegSubKey = strRegSubKey.Substring(0, strRegSubKey.Length - 1);
                }
            }

            try
            {
                using (hklm = RegistryKey.OpenBaseKey(hklm == Registry.LocalMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, view))
                {
                    using (var software = string.IsNullOrEmpty(strRegSubKey) ? hklm : hklm.OpenSubKey(strRegSubKey))
                    {
                        if (software == null)
                        {
                            return false;
                        }

                        try
                        {
                            // Only REG_SZ is accepted; REG_EXPAND_SZ and other kinds give false.
                            if (software.GetValueKind(strName) == RegistryValueKind.String)
                            {
                                strResult = software.GetValue(strName).ToString();
                                return true;
                            }
                        }
                        catch (Exception e)
                        {
                            USBaseLog.TraceFuncException("USBaseRegistryOperator.GetRegData:{0}", e.Message);
                            //Note: it won't return
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        public static bool IsItemExist(string strKey) {
            // The last path segment is looked up first as a value name and then as a subkey name,
            // in the 32-bit view and then the 64-bit view.
            return IsItemExist(RegistryView.Registry32, strKey) || IsItemExist(RegistryView.Registry64, strKey);
        }
        protected static bool IsItemExist(RegistryView view, string strKey)
        {
            if (string.IsNullOrEmpty(strKey))
            {
                return false;
            }

            RegistryKey hklm = null;

            try
            {
                // Parsing runs inside the try here, so a path with no backslash makes Substring
                // throw and the method returns false.
                int nSepIndex = strKey.IndexOf('\\');
                string key = strKey.Substring(0, nSepIndex);
                key = key.Trim();
                key = key.ToUpper();
                if (string.Compare("HKLM", key) == 0)
                {
                    hklm = Registry.LocalMachine;
                }
                else if (string.Compare("HKCU", key) == 0)
                {
                    hklm = Registry.CurrentUser;
                }
                else
                {
                    return false;
                }

                // "HKLM\\Software\\App\\Mode" splits into hive HKLM, subkey path "Software\\App"
                // and name "Mode".
                string subKey = strKey.Substring(nSepIndex + 1, strKey.Length - nSepIndex - 1);
                string strRegSubKey = "";
                string strName = subKey;
                nSepIndex = subKey.LastIndexOf('\\');
                if (nSepIndex >= 0)
                {
                    strName = subKey.Substring(nSepIndex + 1, subKey.Length - nSepIndex - 1);
                    strRegSubKey = subKey.Substring(0, nSepIndex);
                }

                //test whether the item exists
                string[] items;
                if (string.IsNullOrEmpty(strRegSubKey))
                {
                    // With no middle path, the value names come from the static hive key rather
                    // than a view-specific base key.
                    items = hklm.GetValueNames();
                }
                else
                {
                    using (var software = RegistryKey.OpenBaseKey(hklm == Registry.LocalMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, view))
                    {
                        var aimDir = software.OpenSubKey(strRegSubKey);
                        if (aimDir != null)
                        {
                            items = aimDir.GetValueNames();
                            aimDir.Close();
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (items == null) {
                    return false;
                }

                foreach (string s in items) {
                    // Value names are compared with case-sensitive == here.
                    if (s == strName)
                    {
                        return true;
                    }
                }

                //test whether the key exists
                using (var software = RegistryKey.OpenBaseKey(hklm == Registry.LocalMachine ? RegistryHive.LocalMachine : RegistryHive.CurrentUser, view))
                {
                    // When no value matches, the name is tried as a child key of the same path.
                    var aimDir = software.OpenSubKey(strRegSubKey + "\\" + strName);
                    if (aimDir != null)
                    {
                        aimDir.Close();
                        return true;
                    }
                }

                return false;
            }
            catch (Exception) {
                return false;
            }
        }
        #endregion
    }
}
