/*
 * Carries a machine identifier string that starts empty and is set by callers.
 */
namespace QuadeNo
{
    public class USMachine
    {
        private string strId;
        public USMachine()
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
