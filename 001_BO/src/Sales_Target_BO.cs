/*
 * Declares its own _op, _res_status, _res_message and _entry_by, matching DB_Access_BO names,
 * without deriving from it, so it cannot be passed as a DB_Access_BO. Its fields start empty, _op
 * at 0 and _res_status false, while the two date auto-properties start null.
 */
namespace BO
{
public class Sales_Target_BO
	{
        public string _fr_date { get; set; }
        public string _to_date { get; set; }
		public string _year = "";
		public string _january = "";
		public string _february = "";
		public string _march = "";
		public string _april = "";
		public string _may = "";
		public string _june = "";
		public string _july = "";
		public string _august = "";
		public string _september = "";
		public string _october = "";
		public string _november = "";
		public string _december = "";
		public string _user_id = "";
		public string _c_code = "";
		public string _option = "";
		public string _rpt_format = "";
		public string _rpt_file_name = "";
		public int _op = 0;
		public bool _res_status = false;
		public string _res_message = "";
		public string _entry_by = "";

	}

}
