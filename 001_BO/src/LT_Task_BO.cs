/*
 * Three unrelated holders with no shared base: LT_Task_View_BO and LT_Task_Feedback_BO have only
 * string fields that start empty, while LT_Task_BO mixes two auto-properties that start null with
 * string fields that start empty and a bool that starts false.
 */
namespace BO
{
    public class LT_Task_View_BO
    {
        public string _td = "";
        public string _tm = "";
        public string _fm = "";
        public string _fd = "";
        public string _st = "";
    }

    public class LT_Task_Feedback_BO
    {
        public string _sid = "";
        public string _fm = "";
        public string _fd = "";
        public string _nm = "";
        public string _ln = "";
        public string _dtn = "";
        public string _dgn = "";
        public string _mob = "";
    }

    public class LT_Task_BO
    {

        #region Properties
        /// <summary>
        /// _tb and _id are the only members of this type that can be null on a new instance.
        /// </summary>
        public string _tb { get; set; }
        public string _id { get; set; }
        public string _sid = "";
        public string _rfn = "";
        public string _td = "";
        public string _tm = "";
        public string _fm = "";
        public string _fd = "";
        public string _cc = "";
        public string _xml = "";
        public string _op = "";
        public bool _ha = false;
        public string _snm = "";
        public string _sdg = "";
        public string _sde = "";
        public string _slo = "";

        #endregion Properties
    }
}
