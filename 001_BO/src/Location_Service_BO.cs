/*
 * Location_Service_BO holds one bool that starts false, and LT_Basic_BO holds eleven string
 * auto-properties, null until set, that form the base of LT_Dashboard_All_BO,
 * LT_Dashboard_Single_BO and OR_Dashboard_All_BO.
 */
namespace BO
{
public class Location_Service_BO
	{

		#region Properties
		public bool IsON { get; set; }
		#endregion Properties


	}

	    public class LT_Basic_BO
    {

        #region Properties
        public string _cc { get; set; }
        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
        public string _op1 { get; set; }
        public string _op2 { get; set; }

        #endregion Properties


    }

}
