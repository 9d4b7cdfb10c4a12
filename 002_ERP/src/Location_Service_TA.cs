using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using BO;

namespace ERP
{
    /// <summary>
    /// Background tracker. While tracking is ON (login screen switch) and a user is stored, it takes
    /// a fix at each start and then every _int minutes of the stored user (10 when not set), only
    /// between _st and _et when both are set, and sends it as online data ("1"). A fix taken while
    /// offline, or one the server did not take, is kept in LT_Location_BO.db and sent with the next
    /// fix as one offline batch ("2").
    /// </summary>
    [Service]
    public class Location_Service_TA : Service
    {
        Timer _timer;
        int _busy;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            new Thread(new ThreadStart(async () => { await Track(); })).Start();
            if (_timer == null)
            {
                TimeSpan interval = TimeSpan.FromMinutes(Get_Interval());
                _timer = new Timer(async (o) => { await Track(); }, null, interval, interval);
            }
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            base.OnDestroy();
        }

        private int Get_Interval()
        {
            try
            {
                List<LT_User_Access_BO> users = new DataBase().LT_User_Access_BO_Select();
                int minutes = new MyCommon_BLL().Convert_Integer_Value(users[0]._int);
                return minutes > 0 ? minutes : 10;
            }
            catch (Exception ex)
            {
                return 10;
            }
        }

        private bool Is_Tracking_Time(LT_User_Access_BO _me)
        {
            TimeSpan st, et;
            if (TimeSpan.TryParse(_me._st, out st) && TimeSpan.TryParse(_me._et, out et))
            {
                TimeSpan now = DateTime.Now.TimeOfDay;
                return now >= st && now <= et;
            }
            return true;
        }

        /// <summary>
        /// Sends the fixes as one upload for the user; true when the server took them.
        /// </summary>
        private async Task<bool> Send(List<LT_Location_BO> fixes, string _uid, string data_mode)
        {
            LT_Location_BO _bo = new GoogleMap_Utility().Get_Location_Object_For_WebService(fixes);
            _bo._user_id = _uid;
            _bo._Proc_Option = 1;
            _bo._data_mode = data_mode;
            Result_BO _rbo = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_bo);
            return _rbo._Result;
        }

        private async Task Track()
        {
            if (Interlocked.Exchange(ref _busy, 1) == 1)
            {
                return;
            }
            try
            {
                DataBase db = new DataBase();
                List<Location_Service_BO> onoff = db.Location_Service_BO_Select();
                if (onoff == null || onoff.Count == 0 || onoff[0].IsON == false)
                {
                    return;
                }
                List<LT_User_Access_BO> users = db.LT_User_Access_BO_Select();
                if (users == null || users.Count == 0 || string.IsNullOrEmpty(users[0]._uid) || !Is_Tracking_Time(users[0]))
                {
                    return;
                }
                string _uid = users[0]._uid;

                LT_Location_BO _lbo = await new GoogleMap_Utility().Get_Current_Location();
                if (_lbo == null || _lbo._longitude == "0")
                {
                    return;
                }
                _lbo._user_id = _uid;
                _lbo._Proc_Option = 1;
                db.LT_Location_BO_CreateTable();
                if (!new MyCommon_BLL().isInternetAviable())
                {
                    db.LT_Location_BO_Insert(_lbo);
                    return;
                }

                List<LT_Location_BO> _queued = db.LT_Location_BO_Select() ?? new List<LT_Location_BO>();
                if (_queued.Count > 0 && await Send(_queued, _uid, "2"))
                {
                    foreach (LT_Location_BO _sent in _queued)
                    {
                        db.LT_Location_BO_Delete(_sent);
                    }
                }
                if (!await Send(new List<LT_Location_BO> { _lbo }, _uid, "1"))
                {
                    db.LT_Location_BO_Insert(_lbo);
                }
            }
            catch (Exception ex) { }
            finally
            {
                Interlocked.Exchange(ref _busy, 0);
            }
        }
    }
}
