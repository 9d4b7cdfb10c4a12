/*
 * Four public string fields, each starting as an empty string rather than null.
 */
namespace BO
{

	    public class App_Tutorial_BO
    {

        #region Properties
        public string _module_name = "";
        public string _title = "";
        public string _desc = "";
        public string _link = "";

        #endregion Properties


    }

}
