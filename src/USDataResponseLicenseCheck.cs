/*
 * Plain holder for a parsed license-check reply: response keeps the service kind and raw text,
 * result keeps the status and text, and USCommLicenseCheck reads both after parsing.
 */
using System;

namespace QuadeNo
{
    class USDataResponseLicenseCheck
    {
        // class for "response"
        public class USResponse
        {
            /// <summary>
            /// Same value as the request's license-check kind; USCommLicenseCheck compares the two
            /// Service numbers to match a reply to its request.
            /// </summary>
            public const int SERVICE_KIND_LICENSE_CHECK = 7;

            private int serviceKind;
            private string strReponseText;

            public USResponse()
            {
                // 0 is not the license-check kind, so a reply whose service was never set fails
                // the comparison with the request.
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
            /// Lowercases before comparing, so success, Success and SUCCESS all pass. The default
            /// empty status does not.
            /// </summary>
            public bool IsStatusSuccess()
            {
                String status = strStatus;
                status = status.ToLower();

                return (status.CompareTo(STATUS_SUCCESS) == 0);
            }

            public String ResultText
            {
                get { return strResultText; }
                set { strResultText = value; }
            }
        }

        public USResponse response = new USResponse();
        public USResult result = new USResult();
    }
}
