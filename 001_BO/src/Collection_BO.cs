/*
 * Two data holders: Collection_View_BO has only string fields that start empty, while
 * Collection_BO derives from DB_Access_BO and mixes auto-properties, initialized fields and fields
 * with no initializer.
 */
namespace BO
{
	public class Collection_View_BO
	{
		public string _ref = "";
		public string _dt = "";
		public string _dtt = "";
		public string _loc = "";
		public string _nm = "";
		public string _pnm = "";
		public string _amt = "";
		public string _rpt = "";
		public string _unm = "";
		public string _st = "";
	}

public class Collection_BO : DB_Access_BO
	{

		public string _ref_no { get; set; }
		public string _date { get; set; }
		public string _l_id { get; set; }
		public string _l_nm { get; set; }
		public string _cs_id = "";
		public string _cs_nm = "";
		public string _cid { get; set; }
		public string _cnm { get; set; }
		public string _cm_id { get; set; }
		public string _cm_nm { get; set; }
		/// <summary>
		/// _amt is a decimal that defaults to 0, unlike the string _amt on Collection_View_BO, so
		/// copying between them needs formatting or parsing.
		/// </summary>
		public decimal _amt { get; set; }
		public string _receipt { get; set; }
		public string _rmk { get; set; }
		public string _uid { get; set; }
		public string _unm { get; set; }
		public string _fr_date { get; set; }
		public string _to_date { get; set; }
		/// <summary>
		/// These three plain fields have no initializer and start null, while _cs_id and _cs_nm
		/// start empty.
		/// </summary>
		public string _rpt_format;
		public string _rpt_file_name;
		public string _c_type;


	}

}
