/*
 * String fields that start empty, except _customer_view_permission, which starts as "1"; none
 * starts null.
 */
namespace BO
{

	    public class Company_Setup_BO
    {

        #region Properties
        public string _user_id = "";
        public string _c_code = "";
        public string _value = "";
        public string _option = "";
        public string _customer_view_permission = "1";

        #endregion Properties


    }

}
