/*
 * Captures the operating system's platform, major and minor version, and bitness at construction,
 * exposing them through settable properties.
 */
using System;

namespace QuadeNo
{
    public class USOsinfo
    {
        private String strType;    // OS種別　"32bit" or "64bit"
        private int platformId;       // プラットフォーム ID
        private int major;            // OS メジャーバージョン
        private int minor;
        public USOsinfo()
        {
            GetOSInfo();
        }
        public String Type
        {
            get { return strType; }
            set { strType = value; }
        }
        public int PlatformId
        {
            get { return platformId; }
            set { platformId = value; }
        }
        public int Major
        {
            get { return major; }
            set { major = value; }
        }
        public int Minor
        {
            get { return minor; }
            set { minor = value; }
        }
        public void GetOSInfo()
        {
            OperatingSystem osInfo = Environment.OSVersion;
            // Numeric value of the PlatformID enumeration, e.g. 2 for Win32NT.
            PlatformId = (int)osInfo.Platform;
            Major = osInfo.Version.Major;
            Minor = osInfo.Version.Minor;
            // This variable is defined on 64-bit Windows, even for 32-bit processes, so its
            // presence marks a 64-bit system.
            String strEnv = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            if (String.IsNullOrEmpty(strEnv))
            {
                // Stores "32" or "64", without a "bit" suffix.
                strType = "32";
            }
            else {
                strType = "64";
            }
        }
    }
}
