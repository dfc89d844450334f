/*
 * Holds a unique identifier string, empty until a caller assigns one.
 */
namespace QuadeNo
{
    public class USUnique
    {
        private string strId;        //ユニークID 
        public USUnique()
        {
            strId = "";
        }
        public string Id
        {
            get { return strId; }
            set { strId = value; }
        }
    }
}
