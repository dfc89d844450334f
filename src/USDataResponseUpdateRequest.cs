/*
 * Data model for a parsed update-request reply: response carries the service kind, result the
 * status, and serviceDatas the service data entries. Each entry has a product, description,
 * download, description URL, install description and HTML page part. Every constructor sets all of
 * its strings to empty and its numbers to defaults, so a fresh object can be read without null
 * checks until something assigns null. IsEmpty on an entry and on its product tests only the id,
 * which is how an unfilled part can be recognised.
 */
using System;
using System.Collections;



namespace QuadeNo
{
    public class USDataResponseUpdateRequest
    {
        // class for "response"
        public class USResponse
        {
            /// <summary>
            /// Two service kinds share this reply type, update-data request (3) and message-send
            /// request (4); these match the send side's constants.
            /// </summary>
            public const int SERVICE_KIND_UPDATE_DATA_REQUEST = 3;
            public const int SERVICE_KIND_MSG_SEND_REQUEST = 4;

            private int serviceKind;
            private string strReponseText;

            public USResponse()
            {
                // 0 is neither defined kind, so a reply whose service was never set matches no
                // request.
                serviceKind = 0;
                strReponseText = "";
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
            public String ReponseText
            {
                get { return strReponseText; }
                set { strReponseText = value; }
            }
        }

        // calss for "result"
        public class USResult
        {
            public const String STATUS_SUCCESS = "success";

            private String strStatus;
            private String strResultText;

            public USResult()
            {
                strStatus = "";
                strResultText = "";
            }

            public String Status
            {
                get { return strStatus; }
                set { strStatus = value; }
            }

            /// <summary>
            /// Lowercases first, so any letter case of success passes; String.Equals then compares
            /// ordinally against the constant.
            /// </summary>
            public bool IsStatusSuccess()
            {
                String status = strStatus;
                status = status.ToLower();

                return (String.Equals(status, STATUS_SUCCESS));
            }

            public String ResultText
            {
                get { return strResultText; }
                set { strResultText = value; }
            }
        }

        //class for service_data
        public class USServiceData
        {
            /// <summary>
            /// A smaller number means a higher level: HIGH is 1 and LOW is 3. LOW is also the
            /// default for an entry whose level was never set.
            /// </summary>
            public const int LEVEL_HIGH = 1;
            public const int LEVEL_MIDDLE = 2;
            public const int LEVEL_LOW = 3;

            // class for product
            public class USProduct
            {
                private String strName;
                private String strId;
                private String strVersion;
                private String strProductText;

                public USProduct()
                {
                    strId = "";
                    strVersion = "";
                    strName = "";
                    strProductText = "";
                }

                /// <summary>
                /// Only the id decides emptiness, so a product with a name or version but no id
                /// still counts as empty.
                /// </summary>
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

                public String Name
                {
                    get { return strName; }
                    set { strName = value; }
                }

                public String ProductText
                {
                    get { return strProductText; }
                    set { strProductText = value; }
                }
            }


            // class for description
            public class USDescription
            {
                private String strDescriptionText;

                public USDescription()
                {
                    strDescriptionText = "";
                }

                public String DescriptionText
                {
                    get { return strDescriptionText; }
                    set { strDescriptionText = value; }
                }
            }

            // class for download
            public class USDownload
            {
                private String strDownloadText;
                private String strUrl;
                /// <summary>
                /// Unsigned, so a size can never be negative. The default 0 looks the same as an
                /// explicit size of 0.
                /// </summary>
                private ulong ulSize;

                public USDownload()
                {
                    strUrl = "";
                    ulSize = 0;
                    strDownloadText = "";
                }

                public String Url
                {
                    get { return strUrl; }
                    set { strUrl = value; }
                }

                public ulong Size
                {
                    get { return ulSize; }
                    set { ulSize = value; }
                }

                public String DownloadText
                {
                    get { return strDownloadText; }
                    set { strDownloadText = value; }
                }
            }

            // class for desc_url
            public class USDescUrl
            {
                private String strUrl;
                private String strDescUrlText;

                public USDescUrl()
                {
                    strUrl = "";
                    strDescUrlText = "";
                }

                public String Url
                {
                    get { return strUrl; }
                    set { strUrl = value; }
                }

                public String DescUrlText
                {
                    get { return strDescUrlText; }
                    set { strDescUrlText = value; }
                }
            }

            // class for desc_install
            public class USDescInstall
            {
                private String strDescInstallText;

                public USDescInstall()
                {
                    strDescInstallText = "";
                }

                public String DescInstallText
                {
                    get { return strDescInstallText; }
                    set { strDescInstallText = value; }
                }
            }

            // class for hatm_html
            public class USHtmlpage
            {
                private String strUrl;
                private String strHtmlpageText;

                public USHtmlpage()
                {
                    strUrl = "";
                    strHtmlpageText = "";
                }

                public String Url
                {
                    get { return strUrl; }
                    set { strUrl = value; }
                }

                public String HtmlpageText
                {
                    get { return strHtmlpageText; }
                    set { strHtmlpageText = value; }
                }
            }

            /// <summary>
            /// Free text of the entry itself, kept apart from the text property of each child part.
            /// </summary>
            private String strServiceDataText;
            private String dataId;
            private String title;

            private int priority;
            private int level;
            /// <summary>
            /// Kept as the raw string; nothing here parses or checks its format.
            /// </summary>
            private String date;

            /// <summary>
            /// Each entry creates one instance of every part along with itself, so these fields are
            /// not null unless reassigned.
            /// </summary>
            public USProduct product = new USProduct();
            public USDescription description = new USDescription();
            public USDownload download = new USDownload();
            public USDescUrl descUrl = new USDescUrl();
            public USDescInstall descInstall = new USDescInstall();
            public USHtmlpage htmlpage = new USHtmlpage();

            public USServiceData()
            {
                strServiceDataText = "";
                dataId = "";
                title = "";

                level = LEVEL_LOW;
                date = "";
                // Starts at -10000 instead of 0, so an unset priority can be told from an
                // explicitly set one unless the data itself uses -10000.
                priority = -10000;
            }

            /// <summary>
            /// An entry is empty when it has no data id, whatever its title, product or other parts
            /// hold.
            /// </summary>
            public bool IsEmpty()
            {
                return (String.IsNullOrEmpty(dataId));
            }

            public String ServiceDataText
            {
                get { return strServiceDataText; }
                set { strServiceDataText = value; }
            }

            public String DataId
            {
                get { return dataId; }
                set { dataId = value; }
            }

            public String Title
            {
                get { return title; }
                set { title = value; }
            }

            public int Level
            {
                get { return level; }
                set { level = value; }
            }


            public String Date
            {
                get { return date; }
                set { date = value; }
            }

            public int Priority
            {
                get { return priority; }
                set { priority = value; }
            }
        }

        public USResponse response = new USResponse();
        public USResult result = new USResult();
        /// <summary>
        /// Untyped ArrayList that starts empty; each element must be cast when read.
        /// </summary>
        public ArrayList serviceDatas = new ArrayList();

    }
}
