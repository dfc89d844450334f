/*
 * Request model for an update-data or message-send call: request holds the service kind, and
 * serviceData holds the data id and the product it refers to, alongside a machine object.
 */
using System;

namespace QuadeNo
{
    class USDataSendUpdateRequest
    {

        public class USRequest
        {
            public const int SERVICE_KIND_UPDATE_DATA_REQUEST = 3;
            public const int SERVICE_KIND_MSG_SEND_REQUEST = 4;

            private int serviceKind;

            public USRequest()
            {
                // New requests default to the update-data kind (3). Set Service to
                // SERVICE_KIND_MSG_SEND_REQUEST for a message-send request.
                serviceKind = USRequest.SERVICE_KIND_UPDATE_DATA_REQUEST;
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
        }

        public class USServiceData
        {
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

            private String strId;

            public USProduct product = new USProduct();

            public USServiceData()
            {
                strId = "";
            }

            /// <summary>
            /// Tests only the entry's own id. The product's Id is checked separately by its own
            /// IsEmpty, so an entry can be non-empty while its product is empty.
            /// </summary>
            public bool IsEmpty()
            {
                return String.IsNullOrEmpty(strId);
            }

            /// <summary>
            /// DataId is backed by strId, the same field that IsEmpty tests.
            /// </summary>
            public String DataId
            {
                get { return strId; }
                set { strId = value; }
            }
        }

        public USRequest request = new USRequest();
        public USMachine machine = new USMachine();
        public USServiceData serviceData = new USServiceData();
    }
}
