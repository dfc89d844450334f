/*
 * Models the outgoing download-URL request: a request header with the service kind, the machine
 * identity, and service data naming one product id and version. Each text field begins as an empty
 * string, and emptiness is decided by the identifier alone.
 */
using System;

namespace QuadeNo
{
    class USDataSendDownload
    {
        public USRequest request = new USRequest();
        public USMachine machine = new USMachine();
        public USServiceData serviceData = new USServiceData();
     
        public class USRequest
        {
            /// <summary>
            /// Same value 5 as in USDataResponseDownload.USResponse, declared separately in each
            /// class.
            /// </summary>
            public const int SERVICE_KIND_DOWNLOAD_URL_GET = 5;
            private int serviceKind;
            public USRequest()
            {
                serviceKind = SERVICE_KIND_DOWNLOAD_URL_GET;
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
        }
        public class USServiceData
        {
            private String strId;       //サービスデータID
            public USProduct product = new USProduct();
            public USServiceData()
            {
                strId = "";
            }
            public bool IsEmpty()
            {
                // True for a null or empty id, whatever the nested product holds.
                return String.IsNullOrEmpty(strId);
            }
            public String DataId
            {
                get { return strId; }
                set { strId = value; }
            } 
           public class USProduct
          {
              private String strId;
              private String strVersion;
              public USProduct()
              {
                  strId = "";
                  strVersion = "";
              }
              public bool IsEmpty()
              {
                  // Checks only the id, so a version without an id still counts as empty.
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
          }
        }

    }
}
