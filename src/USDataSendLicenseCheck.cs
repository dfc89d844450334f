/*
 * Request model for a license check. USCommLicenseCheck fills request, machine, unique, osinfo and
 * one entry in products, then passes the whole object to the XML creator.
 */
using System;
using System.Collections;



namespace QuadeNo
{
    class USDataSendLicenseCheck
    {
        public class USRequest
        {
            public const int SERVICE_KIND_LICENSE_CHECK = 7;
            /// <summary>
            /// Normal mode is the empty string and test mode is test. A fresh request starts in
            /// normal mode with service kind 7.
            /// </summary>
            public const String MODE_NORMAL = "";
            public const String MODE_TEST = "test";

            private int serviceKind;
            private String mode;

            public USRequest()
            {
                serviceKind = USRequest.SERVICE_KIND_LICENSE_CHECK;
                mode = USRequest.MODE_NORMAL;
            }

            public int Service
            {
                get { return serviceKind; }
                set { serviceKind = value; }
            }

            public string ServiceStr
            {
                get { return serviceKind.ToString(); }
            }

            public String Mode
            {
                get { return mode; }
                set { mode = value; }
            }
        }

        public class USProduct
        {
            private String strId;
            private String strVersion;
            private String strLicense;
            private String strInstallPath;

            /// <summary>
            /// InstallPath is not set here, so it stays null until assigned, unlike the other three
            /// fields, which start empty.
            /// </summary>
            public USProduct()
            {
                strId = "";
                strVersion = "";
                strLicense = "";
            }

            public bool IsEmpty()
            {
                return String.IsNullOrEmpty(strId);
            }

            public String Id
            {
                get { return strId; }
                set { strId = value; }
            }

            public String Version
            {
                get { return strVersion; }
                set { strVersion = value; }
            }

            public String License
            {
                get { return strLicense; }
                set { strLicense = value; }
            }

            public String InstallPath
            {
                get { return strInstallPath; }
                set { strInstallPath = value; }
            }

        }

        // class for DataSendLicense
        public USRequest request = new USRequest();
        public USMachine machine = new USMachine();
        public USUnique unique = new USUnique();
        public USOsinfo osinfo = new USOsinfo();
        /// <summary>
        /// Untyped list holding the USProduct entries added by USCommLicenseCheck; its Count also
        /// sizes the XML buffer there.
        /// </summary>
        public ArrayList products = new ArrayList();
    }
}
