/*
 * Holds the parsed reply to a download-URL request: a response header with the service kind and
 * raw text, a result with the status, and a list of service-data entries. Each service-data entry
 * nests the product it concerns and the download details. Every text field starts as an empty
 * string rather than null. The emptiness checks look only at the identifier, so an entry with a
 * title but no id still counts as empty.
 */
using System;
using System.Collections;

namespace QuadeNo
{
    public class USDataResponseDownload
    {
        public USResponse response = new USResponse();
        public USResult result = new USResult();
        /// <summary>
        /// Untyped ArrayList, so every reader must cast its elements back to the expected type.
        /// </summary>
        public ArrayList serviceDatas = new ArrayList();

        public class USResponse
        {
            /// <summary>
            /// Same value as the constant in USDataSendDownload.USRequest; each class declares 5
            /// separately.
            /// </summary>
            public const int SERVICE_KIND_DOWNLOAD_URL_GET = 5;
            private int serviceKind;
            private String strReponseText;     //応答電文
            public USResponse()
            {
                serviceKind = SERVICE_KIND_DOWNLOAD_URL_GET;
                strReponseText = "";
            }
            public int Service
            {
                get { return serviceKind; }
                set { serviceKind = value; }
            }
            public String ServiceStr
            {
                // Decimal text of the kind, "5" by default.
                get { return serviceKind.ToString(); }
            }

            public String ReponseText
            {
                get { return strReponseText; }
                set { strReponseText = value; }
            }
        }

        public class USResult
        {
            public const String STATUS_SUCCESS = "success";
            private String strStatus;       //処理結果
            private String strResultText;   //処理結果_補足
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
            public bool IsStatusSuccess()
            {
                String strStatusLower = strStatus.ToLower();
                // Lower-casing first makes the check case-insensitive: "Success" and "SUCCESS"
                // both pass, while the default empty status fails.
                return (strStatusLower.CompareTo(USDataResponseDownload.USResult.STATUS_SUCCESS) == 0);
            }
            public String ResultText
            {
                get { return strResultText; }
                set { strResultText = value; }
            }
        }

        public class USServiceData
        {
            /// <summary>
            /// Ordinal levels with 1 most important; the helpers in USHtmlTemplateMng subtract one
            /// to index the level tables in USDataConst and clamp anything outside 1..3.
            /// </summary>
            public const int LEVEL_HIGH = 1;
            public const int LEVEL_MIDDLE = 2;
            public const int LEVEL_LOW = 3;

            private String strServiceDataText;  //対象サービスデータのレスポンスのマージされていないテキスト
            private String dataId;
            private String title;
            private int level;
            private String date;
            public USProduct product = new USProduct();
            public USDownload download = new USDownload();

            public USServiceData()
            {
                strServiceDataText = "";
                dataId = "";
                title = "";
                // New entries default to the lowest level, so an entry whose level is never
                // assigned reads as LEVEL_LOW.
                level = LEVEL_LOW;
                date = "";
            }
            public bool IsEmpty()
            {
                // Only the data id decides emptiness; title, level and the nested objects are
                // ignored.
                return String.IsNullOrEmpty(dataId);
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
            public class USProduct
            {
                private String strName;         //対象製品/管理プログラムの名前
                private String strId;           //対象製品/管理プログラムの製品ID
                private String strVersion;      //対象製品/管理プログラムのバージョン
                private String strProductText;  //対象製品/管理プログラムのレスポンスのマージされていないテキスト
                public USProduct()
                {
                    strId = "";
                    strVersion = "";
                    strName = "";
                    strProductText = "";
                }
                public bool IsEmpty()
                {
                    // Empty when no product id is set, regardless of name or version.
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

            public class USDownload
            {
                private String strDownloadText;   //ダウンロードのレスポンスのマージされていないテキスト

                private String strUrl;
                /// <summary>
                /// Unsigned 64-bit, so sizes above 4 GB fit; 0 until set.
                /// </summary>
                private UInt64 ulSize;
                /// <summary>
                /// Starts at 1 from its field initializer, which runs before the constructor body
                /// that leaves it untouched.
                /// </summary>
                private int dividedFile = 1;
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
                public UInt64 Size
                {
                    get { return ulSize; }
                    set { ulSize = value; }
                }
                public int DividedFile
                {
                    get { return dividedFile; }
                    set { dividedFile = value; }
                }
                public String DownloadText
                {
                    get { return strDownloadText; }
                    set { strDownloadText = value; }
                }
            }
        }
    }

}
