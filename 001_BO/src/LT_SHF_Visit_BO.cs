/*
 * Stand-alone holder that shares member names such as _ref, _vdt, _cid, _cnm, _add, _vlat, _vlng,
 * _dist and _img_byte with LT_Visit_BO and LT_Customer_BO but derives from neither, so it cannot
 * be passed where those types are expected. Its auto-properties start null, its initialized fields
 * start empty and _img_byte starts null.
 */
namespace BO
{
	public class LT_SHF_Visit_BO
	{ 

		#region Properties
		public string _ref { get; set; }
		public string _vdt { get; set; }
		public string _cid { get; set; }
		public string _cnm { get; set; }
		public string _lnm { get; set; }
		public string _add { get; set; } 
		public string _lat { get; set; }
		public string _lng { get; set; }
		public string _vlat { get; set; }
		public string _vlng { get; set; }
		public string _dist = ""; 
		public string _cc { get; set; }
		public string _house_size = "";
		public string _layer = "";
		public string _broiler = "";
		public string _sasso = "";
		public string _kienyeji = "";
		public string _egg_coll_day = "";
		public string _egg_con_week = "";
		public string _egg_sales_week = "";
		public string _egg_price = "";
		public string _chk_con_week = "";
		public string _chk_sales_week = "";
		public string _chk_price = "";
		public string _other = "";
		public string _cad = "";
		public string _uid { get; set; }
		public string _eby = "";
		public string _endt = "";
		public string _op = "";
		public byte[] _img_byte = null; 
		#endregion Properties


	}

}
