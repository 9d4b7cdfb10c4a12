/*
 * OR_Dashboard_Detail_BO has string fields that start empty and a bool that starts false, and
 * OR_Dashboard_All_BO adds sixteen empty-initialized string fields to the LT_Basic_BO members.
 */
namespace BO
{
    public class OR_Dashboard_Detail_BO
    {
        public string _id = "";
        public string _nm = "";
        public string _dg = "";
        public string _loc = "";
        public string _mob = "";
        public string _sal = "";
        public string _tar = "";
        public string _col = "";
        public string _per = "";
        public bool _ha = false;
    }

    /// <summary>
    /// The inherited LT_Basic_BO members are auto-properties, so _cc, _op and the others start null
    /// even though every member declared here starts empty; all values are text.
    /// </summary>
    public class OR_Dashboard_All_BO : LT_Basic_BO
    {
        public string _od_sales = "";
        public string _od_coll = "";
        public string _od_order = "";
        public string _od_invoice = "";
        public string _od_deliver = "";
        public string _od_cancel = "";
        public string _od_coll_qty = "";
        public string _od_coll_verify_qty = "";
        public string _od_coll_decline = "";
        public string _mon_starget = "";
        public string _mon_sales = "";
        public string _mon_target_vs_sales = "";
        public string _mon_ctarget = "";
        public string _mon_coll = "";
        public string _mon_target_vs_coll = "";
        public string _title = "";
    }

}
