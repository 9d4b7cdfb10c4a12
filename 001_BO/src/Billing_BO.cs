/*
 * Eleven public string fields with initializers, so a new instance holds "0" in _code, _name,
 * _user_id, _no_officer and _option and empty strings in the rest; none is null.
 */
namespace BO
{

	    public class Billing_BO
    {

        #region Properties
        public string _code = "0";
        public string _name = "0";
        public string _desc = "";
        public string _product_keyword = "";
        public string _user_id = "0";
        public string _no_officer = "0";
        public string _purchase_id = "";
        public string _purchase_token = "";
        public string _purchase_state = "";
        public string _module_name = "";
        public string _option = "0";

        #endregion Properties


    }

}
