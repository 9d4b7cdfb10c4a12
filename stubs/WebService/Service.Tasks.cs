// Part of the replacement of the app's web service (a stand-in, not the real service):
// tasks and their feedback (#29..#32), notifications (#33, #34) and support messages (#35, #36).
// A task row names its assigner in _id (name in _tb) and one assignee in _sid with that officer's
// name, designation, department and location (_snm, _sdg, _sde, _slo) and feedback (_fm, _fd).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BO;
using SQLite;

namespace WebService
{
    public class TaskEntry
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string RefNo { get; set; } = "";
        [Indexed] public string CompanyCode { get; set; } = "";
        public string AssignerId { get; set; } = "";
        public string Date { get; set; } = "";
        public string Text { get; set; } = "";
        public string EntryTime { get; set; } = "";
    }

    public class TaskAssignee
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string RefNo { get; set; } = "";
        [Indexed] public string UserId { get; set; } = "";
        public string Feedback { get; set; } = "";
        public string FeedbackDate { get; set; } = "";
    }

    public class NotificationEntry
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        public string CompanyCode { get; set; } = "";
        public string SenderId { get; set; } = "";
        [Indexed] public string RecipientId { get; set; } = "";
        public string Date { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Message { get; set; } = "";
        public string Source { get; set; } = "";
        public bool IsNew { get; set; } = true;
    }

    public class SupportMessage
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        [Indexed] public string RefNo { get; set; } = "";
        public string CompanyCode { get; set; } = "";
        [Indexed] public string UserId { get; set; } = "";
        public string Date { get; set; } = "";
        public string Message { get; set; } = "";
        public string ReplyDate { get; set; } = "";
        public string Reply { get; set; } = "";
    }

    sealed partial class Service
    {
        static partial void CreateTaskTables(SQLiteConnection db)
        {
            db.CreateTable<TaskEntry>();
            db.CreateTable<TaskAssignee>();
            db.CreateTable<NotificationEntry>();
            db.CreateTable<SupportMessage>();
        }

        partial void AddTaskMethods()
        {
            methods["Set_LT_Task_Assign_Ins_Upd_Del"] = Arg<LT_Task_BO>(TaskSave);
            methods["Get_Lt_Task_Assigned_Info"] = Arg<LT_Report_BO>(TaskList);
            methods["Get_Lt_Task_Own_Info"] = Arg<LT_Report_BO>(a => Caller(a._user_id, a._cc) is User u ? OwnTasks(u, a) : new List<LT_Task_BO>());
            methods["Set_LT_Task_Feedback_Ins_Upd_Del"] = Arg<LT_Task_BO>(TaskFeedback);
            methods["Get_Lt_Notification_Info"] = Arg<LT_Notification_BO>(NotificationList);
            methods["Set_Lt_Notification_Info"] = Arg<LT_Notification_BO>(NotificationSend);
            methods["Get_Lt_Support_Info"] = Arg<LT_Support_BO>(SupportList);
            methods["Set_LT_Support_Ins_Upd_Del"] = Arg<LT_Support_BO>(SupportSave);
        }

        /// <summary>The signed-in user who makes the request, when the company code (if sent) is his.</summary>
        User Caller(string id, string cc)
        {
            var u = FindUser(id);
            return u == null || (T(cc) != "" && T(cc) != u.CompanyCode) ? null : u;
        }

        /// <summary>The user ids of the "uc" rows of an XML list; null when the text is not XML.</summary>
        static List<string> XmlIds(string xml)
        {
            try { return XElement.Parse(xml ?? "").Elements().Select(r => T((string)r.Element("uc"))).Where(x => x != "").Distinct().ToList(); }
            catch (System.Xml.XmlException) { return null; }
        }

        static string NextRef(string prefix, IEnumerable<string> refs)
        {
            int max = refs.Select(r => r.Length > prefix.Length && int.TryParse(r.Substring(prefix.Length), NumberStyles.None, Inv, out var n) ? n : 0)
                .DefaultIfEmpty(0).Max();
            return prefix + (max + 1).ToString("D6", Inv);
        }

        // ---- #29 .. #32 tasks

        TaskEntry FindTask(string refNo, string cc)
        {
            refNo = T(refNo);
            return db.Table<TaskEntry>().Where(t => t.RefNo == refNo && t.CompanyCode == cc).FirstOrDefault();
        }

        object TaskSave(LT_Task_BO a)
        {
            var u = Caller(a._id, a._cc);
            if (u == null) return Fail("Please sign in first.");
            var op = T(a._op);
            TaskEntry task = null;
            if (op == "2" || op == "3")
            {
                task = FindTask(a._rfn, u.CompanyCode);
                if (task == null) return Fail("Task not found.");
                if (task.AssignerId != u.Id) return Fail("Only the officer who assigned the task can change it.");
            }
            if (op == "3")
            {
                db.RunInTransaction(() =>
                {
                    db.Execute("delete from TaskAssignee where RefNo = ?", task.RefNo);
                    db.Delete(task);
                });
                return Ok("Task deleted.", task.RefNo);
            }
            if (op != "1" && op != "2") return Fail("Unknown option.");
            if (!TryDate(a._td, out var date)) return Fail("Please enter valid date.");
            var text = T(a._tm);
            if (text.Length < 4) return Fail("Please enter task for the officer. Length minimum 4 character.");
            var ids = XmlIds(a._xml);
            if (ids == null) return Fail("Invalid officer list.");
            if (ids.Count == 0) return Fail("Please assign offier for this task.");
            var old = task == null ? new List<TaskAssignee>() : db.Table<TaskAssignee>().Where(x => x.RefNo == task.RefNo).ToList();
            var visible = new HashSet<string>(VisibleUsers(u).Select(x => x.Id));
            // An officer already on the task may stay; a new one must be one the assigner may see.
            var wrong = ids.FirstOrDefault(id => !visible.Contains(id) && !old.Any(x => x.UserId == id));
            if (wrong != null) return Fail("You cannot assign a task to " + wrong + ".");
            if (task == null)
            {
                task = new TaskEntry
                {
                    RefNo = NextRef("T", db.Table<TaskEntry>().ToList().Select(t => t.RefNo)), CompanyCode = u.CompanyCode, AssignerId = u.Id,
                };
            }
            task.Date = D(date);
            task.Text = text;
            task.EntryTime = Now;
            db.RunInTransaction(() =>
            {
                if (task.Id == 0) db.Insert(task); else db.Update(task);
                foreach (var x in old.Where(x => !ids.Contains(x.UserId))) db.Delete(x);
                foreach (var id in ids.Where(id => !old.Any(x => x.UserId == id)))
                    db.Insert(new TaskAssignee { RefNo = task.RefNo, UserId = id });
            });
            return Ok(op == "1" ? "Task sent." : "Task updated.", task.RefNo);
        }

        LT_Task_BO TaskRow(TaskEntry t, TaskAssignee x)
        {
            var by = FindUser(t.AssignerId);
            var s = x == null ? null : FindUser(x.UserId);
            return new LT_Task_BO
            {
                _id = t.AssignerId, _tb = by?.FullName ?? "", _rfn = t.RefNo, _td = t.Date, _tm = t.Text, _cc = t.CompanyCode, _op = "",
                _sid = x?.UserId ?? "", _fm = x?.Feedback ?? "", _fd = x?.FeedbackDate ?? "",
                _snm = s?.FullName ?? "", _sdg = s == null ? "" : MasterName(DesignationList, s.Designation, s.CompanyCode),
                _sde = s == null ? "" : MasterName(DepartmentList, s.Department, s.CompanyCode),
                _slo = s == null ? "" : MasterName(LocationList, s.Location, s.CompanyCode),
            };
        }

        /// <summary>The company's tasks dated within the report's range (none when a date is unreadable).</summary>
        List<TaskEntry> TasksInRange(User u, LT_Report_BO a)
        {
            if (!TryDate(a._from_date, out var from) || !TryDate(a._to_date, out var to)) return new List<TaskEntry>();
            string f = D(from), t = D(to);
            return db.Table<TaskEntry>().Where(x => x.CompanyCode == u.CompanyCode).ToList()
                .Where(x => string.CompareOrdinal(x.Date, f) >= 0 && string.CompareOrdinal(x.Date, t) <= 0)
                .OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).ToList();
        }

        /// <summary>Tasks given to u in the range, each with his own feedback.</summary>
        List<LT_Task_BO> OwnTasks(User u, LT_Report_BO a)
        {
            var mine = db.Table<TaskAssignee>().Where(x => x.UserId == u.Id).ToList().ToDictionary(x => x.RefNo);
            return TasksInRange(u, a).Where(t => mine.ContainsKey(t.RefNo)).Select(t => TaskRow(t, mine[t.RefNo])).ToList();
        }

        object TaskList(LT_Report_BO a)
        {
            var u = Caller(a._user_id, a._cc);
            if (u == null) return new List<LT_Task_BO>();
            switch (a._option)
            {
                case 1:
                    return TasksInRange(u, a).Where(t => t.AssignerId == u.Id).Select(t => TaskRow(t, null)).ToList();
                case 2:
                    var task = FindTask(a._ref_no, u.CompanyCode);
                    if (task == null || task.AssignerId != u.Id) return new List<LT_Task_BO>();
                    return db.Table<TaskAssignee>().Where(x => x.RefNo == task.RefNo).ToList().Select(x => TaskRow(task, x))
                        .OrderBy(r => r._snm, StringComparer.OrdinalIgnoreCase).ToList();
                case 3:
                    return OwnTasks(u, a);
                default:
                    return new List<LT_Task_BO>();
            }
        }

        object TaskFeedback(LT_Task_BO a)
        {
            var u = Caller(a._id, a._cc);
            if (u == null) return Fail("Please sign in first.");
            if (T(a._op) != "1" && T(a._op) != "2") return Fail("Unknown option.");
            var task = FindTask(a._rfn, u.CompanyCode);
            if (task == null) return Fail("Task not found.");
            var x = db.Table<TaskAssignee>().Where(r => r.RefNo == task.RefNo && r.UserId == u.Id).FirstOrDefault();
            if (x == null) return Fail("Only an officer assigned to this task can give feedback.");
            var text = T(a._fm);
            if (text.Length < 2) return Fail("Please enter feedback of task. Length minimum 2 character.");
            x.Feedback = text;
            x.FeedbackDate = Today;
            db.Update(x);
            return Ok("Feedback saved.", task.RefNo);
        }

        // ---- #33, #34 notifications

        object NotificationList(LT_Notification_BO a)
        {
            var u = Caller(a._uid, a._cc);
            if (u == null) return new List<LT_Notification_BO>();
            var rows = db.Table<NotificationEntry>().Where(n => n.RecipientId == u.Id && n.CompanyCode == u.CompanyCode)
                .OrderByDescending(n => n.Id).ToList();
            var list = rows.Select(n => new LT_Notification_BO
            {
                _cc = n.CompanyCode, _uid = n.SenderId, _dt = n.Date, _sub = n.Subject, _mes = n.Message, _fr = n.Source,
                _new = n.IsNew ? "New" : "", _xml = "", _op = a._op ?? "",
            }).ToList();
            // What the user has seen once is no longer new.
            db.Execute("update NotificationEntry set IsNew = 0 where RecipientId = ? and CompanyCode = ?", u.Id, u.CompanyCode);
            return list;
        }

        object NotificationSend(LT_Notification_BO a)
        {
            var u = Caller(a._uid, a._cc);
            if (u == null) return Fail("Please sign in first.");
            var text = T(a._mes);
            if (text.Length < 4) return Fail("Please enter notification. Length minimum 4 character.");
            var ids = XmlIds(a._xml);
            if (ids == null) return Fail("Invalid officer list.");
            if (ids.Count == 0) return Fail("Please assign offier for notification.");
            var visible = new HashSet<string>(VisibleUsers(u).Select(x => x.Id));
            var wrong = ids.FirstOrDefault(id => !visible.Contains(id));
            if (wrong != null) return Fail("You cannot send a notification to " + wrong + ".");
            var subject = T(a._sub) != "" ? T(a._sub) : "Message from " + (u.FullName != "" ? u.FullName : u.Id);
            var now = DateTime.Now.ToString("yyyy-MM-dd HH:mm", Inv);
            db.InsertAll(ids.Select(id => new NotificationEntry
            {
                CompanyCode = u.CompanyCode, SenderId = u.Id, RecipientId = id, Date = now, Subject = subject, Message = text, Source = T(a._fr),
            }).ToList());
            return Ok("Notification sent to " + ids.Count + " officer(s).");
        }

        // ---- #35, #36 support messages

        object SupportList(LT_Support_BO a)
        {
            var u = Caller(a._uid, a._cc);
            if (u == null) return new List<LT_Support_BO>();
            return db.Table<SupportMessage>().Where(m => m.UserId == u.Id && m.CompanyCode == u.CompanyCode).OrderByDescending(m => m.Id).ToList()
                .Select(m => new LT_Support_BO
                {
                    _uid = m.UserId, _cc = m.CompanyCode, _rfn = m.RefNo, _sd = m.Date, _sm = m.Message, _fd = m.ReplyDate, _fm = m.Reply, _op = "",
                }).ToList();
        }

        object SupportSave(LT_Support_BO a)
        {
            var u = Caller(a._uid, a._cc);
            if (u == null) return Fail("Please sign in first.");
            var op = T(a._op);
            var text = T(a._sm);
            if (op == "1")
            {
                if (text == "") return Fail("Please enter feedback message.");
                var m = new SupportMessage
                {
                    RefNo = NextRef("S", db.Table<SupportMessage>().ToList().Select(x => x.RefNo)), CompanyCode = u.CompanyCode, UserId = u.Id,
                    Date = Today, Message = text,
                };
                db.Insert(m);
                return Ok("Message sent.", m.RefNo);
            }
            if (op != "2" && op != "3") return Fail("Unknown option.");
            var refNo = T(a._rfn);
            var row = db.Table<SupportMessage>().Where(m => m.RefNo == refNo && m.UserId == u.Id).FirstOrDefault();
            if (row == null) return Fail("Message not found.");
            if (T(row.Reply) != "") return Fail("This message has been answered and can no longer be changed.");
            if (op == "3")
            {
                db.Delete(row);
                return Ok("Message deleted.", row.RefNo);
            }
            if (text == "") return Fail("Please enter feedback message.");
            row.Message = text;
            db.Update(row);
            return Ok("Message updated.", row.RefNo);
        }
    }
}
