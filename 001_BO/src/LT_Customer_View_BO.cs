/*
 * Seven string fields, each starting empty, so none is null on a new instance.
 */
namespace BO
{
public class LT_Customer_View_BO
	{

		#region Properties
		public string _cid = ""; 
		public string _cnm = ""; 
		public string _cad = "";
		public string _lat = "";
		public string _lng = "";
		public string _lnm = "";
		public string _cmo = "";
		#endregion Properties


	}

}
