/*
 * Covers task assignment, officer feedback, task status, support messages and notifications. Team
 * seeds one company with admin boss01, two active officers, and type 1, 2 and 3 master items with
 * code "1", so the officers' department, location and designation fields resolve to names. Assign
 * and Feedback call the service client directly, as the screens would, so a test can prepare state
 * and then check it through the UI or the service database. Assignees reads each assignee back as
 * "user:feedback". The later tests check the rules on minimum lengths, required officers, company
 * boundaries and who may change a task.
 */
using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using Xunit;

namespace ERP.Tests
{
    public class TaskTests : PhoneTest
    {
        /// <summary>
        /// Task dates are stored and shown as yyyy-MM-dd, so this matches them as text.
        /// </summary>
        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>A company with its admin boss01 and the active officers amina01, brian01 (in Sales, Nairobi).</summary>
        string Team()
        {
            // A separate admin and password keep these tests apart from the demo01 defaults.
            string cc = CreateCompany(admin: "boss01", password: "secret12", name: "Field Traders");
            Service(db =>
            {
                // Department, location and designation all point at code "1", so the status screen
                // shows them as Sales, Nairobi and Field Officer.
                foreach (var (type, name) in new[] { (1, "Sales"), (2, "Nairobi"), (3, "Field Officer") })
                    db.Insert(new WebService.MasterItem { Type = type, Code = "1", Name = name, CompanyCode = cc });
                db.Insert(new WebService.User { Id = "amina01", CompanyCode = cc, Password = "secret12", FullName = "Amina Officer", Mobile = "+254700000001", Department = "1", Location = "1", Designation = "1", Status = "A" });
                // Service needs a return value, so the last Insert's result is returned; the
                // caller ignores it.
                return db.Insert(new WebService.User { Id = "brian01", CompanyCode = cc, Password = "secret12", FullName = "Brian Officer", Mobile = "+254700000002", Department = "1", Location = "1", Designation = "1", Status = "A" });
            });
            return cc;
        }

        /// <summary>Assigns a task for today as boss01 through the client, as the task screen does; returns its reference.</summary>
        static string Assign(string cc, string text, params string[] officers)
        {
            // _op "1" with an empty _rfn creates a new task dated today.
            var r = new LT_WebService_Access().Set_LT_Task_Assign_Ins_Upd_Del(new BO.LT_Task_BO
            {
                _id = "boss01", _cc = cc, _td = Today, _tm = text, _op = "1", _rfn = "",
                _xml = "<root>" + string.Concat(officers.Select(o => "<Table1><uc>" + o + "</uc></Table1>")) + "</root>",
            }).Result;
            Assert.True(r._Result, r._Message);
            return r._Ref_No;
        }

        static BO.Result_BO Feedback(string cc, string user, string refNo, string text)
        {
            // Feedback goes through its own call with _op "2" and names the task by its reference.
            return new LT_WebService_Access().Set_LT_Task_Feedback_Ins_Upd_Del(new BO.LT_Task_BO { _id = user, _cc = cc, _rfn = refNo, _fm = text, _op = "2" }).Result;
        }

        string[] Assignees(string refNo)
        {
            // ToList runs the query first, so the string join happens in memory. Sorting makes the
            // result independent of row order, and a user with no feedback shows as "amina01:".
            return Service(db => db.Table<WebService.TaskAssignee>().Where(x => x.RefNo == refNo).ToList().Select(x => x.UserId + ":" + x.Feedback).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void Admin_assigns_a_task_to_two_officers()
        {
            Team();
            SignIn("boss01", "secret12");
            // "date 2030-01-15" answers the date picker opened by tv_date; btn_add opens the
            // officer list.
            Do("click btn_menu_task_assign", "click btn_new", "click tv_date", "date 2030-01-15", "type et_task Visit market A", "click btn_add");
            // Ticks row 0 (amina01), then filters by "brian" so his row becomes row 0 and ticks
            // it; back returns to the task form.
            Do("item ListView_Main 0 chk_assign", "type SearchView_Main brian", "item ListView_Main 0 chk_assign", "back");
            Assert.Equal("List of Officer, Total [2]", View<TextView>("tv_total").Text);
            Do("click btn_save");
            Assert.Equal("Do you want to send task ?", View<TextView>("tv_desc").Text);
            Do("click btnYes");
            Assert.Equal("Record send Successfully.", Message());
            Do("back");
            // After a successful send the form is reset for the next task.
            Assert.Equal(("", "Total Officer : 0"), (View<EditText>("et_task").Text, View<TextView>("tv_total").Text));
            var task = Service(db => db.Table<WebService.TaskEntry>().Single());
            Assert.Equal(("boss01", "2030-01-15", "Visit market A"), (task.AssignerId, task.Date, task.Text));
            // Both officers are stored with empty feedback.
            Assert.Equal(new[] { "amina01:", "brian01:" }, Assignees(task.RefNo));
        }

        [Fact]
        public void Admin_changes_then_deletes_a_task_and_the_officer_who_stays_keeps_his_feedback()
        {
            string cc = Team();
            // Both officers are assigned and amina01 has already answered, which the update below
            // must keep.
            string refNo = Assign(cc, "Visit market A", "amina01", "brian01");
            Feedback(cc, "amina01", refNo, "On my way");
            SignIn("boss01", "secret12");
            Do("click btn_menu_task_assign", "click btn_edit", "item LT_Task_Assign_Search_Activity_lv_info 0");
            Assert.Equal((refNo, Today, "Visit market A"), (View<TextView>("tv_unique_id").Text, View<TextView>("tv_date").Text, View<EditText>("et_task").Text));
            // For an existing task the add-officer button is disabled; officers can only be
            // removed.
            Assert.False(View<Button>("btn_add").Enabled);
            // Removes row 1 (brian01), leaving amina01.
            Do("item lv_user 1 btn_remove");
            Assert.Equal("List of Officer, Total [1]", View<TextView>("tv_total").Text);
            Do("click btn_save", "click btnYes");
            Assert.Equal("Record send Successfully.", Message());
            // amina01 keeps "On my way" after the update, so only the removed officer's row goes
            // away.
            Assert.Equal(new[] { "amina01:On my way" }, Assignees(refNo));
            Do("back", "click btn_edit", "item LT_Task_Assign_Search_Activity_lv_info 0", "click btn_delete");
            Assert.Equal("Do you want to delete task ?", View<TextView>("tv_desc").Text);
            Do("click btnYes");
            Assert.Equal("Record deleted Successfully.", Message());
            // Deleting removes the task and all of its assignee rows.
            Assert.Equal(0, Service(db => db.Table<WebService.TaskEntry>().Count() + db.Table<WebService.TaskAssignee>().Count()));
        }

        [Fact]
        public void Officer_sends_feedback_on_his_task()
        {
            string cc = Team();
            string refNo = Assign(cc, "Deliver 40 bags", "amina01");
            SignIn("amina01", "secret12");
            Do("click btn_menu_task_feedback");
            // "Assigned By" shows the admin's full name from the company registration, and
            // feedback reads Pending until one is sent.
            Assert.Contains("Task : Deliver 40 bags | Assigned By : Sample Person | Feedback : Pending", Screen());
            Do("item LT_Task_Feedback_Search_Activity_lv_info 0");
            Assert.Equal((refNo, "Deliver 40 bags"), (View<TextView>("LT_Task_Feedback_Activity_tv_unique_id").Text, View<EditText>("LT_Task_Feedback_Activity_tv_task").Text));
            Do("type LT_Task_Feedback_Activity_et_feedback Done, 40 bags delivered", "click LT_Task_Feedback_Activity_btn_send");
            Assert.Equal("Do you want to send feedback of task ?", View<TextView>("regDialog_tv_Message").Text);
            Do("click regDialog_btn_yes");
            Assert.Equal("Record Send Successfully.", Message());
            // After the send the feedback screen stays on top rather than going back to the list.
            Assert.IsType<LT_Task_Feedback_Activity>(Top);
            Assert.Equal(new[] { "amina01:Done, 40 bags delivered" }, Assignees(refNo));
        }

        [Fact]
        public void Officer_opens_his_own_task_with_his_feedback()
        {
            string cc = Team();
            string refNo = Assign(cc, "Deliver 40 bags", "amina01");
            Feedback(cc, "amina01", refNo, "Done");
            SignIn("amina01", "secret12");
            Do("click btn_menu_task_own");
            // Own-task rows show the number, date, reference, text, assigner and the feedback
            // given.
            Assert.Contains("0: S.N : 1 | Date : " + Today + " | Ref : " + refNo + " | Task : Deliver 40 bags | Assigned By : Sample Person | Feedback : Done", Screen());
            Do("item LT_Task_Assign_Search_Activity_lv_info 0");
            Assert.IsType<LT_Task_Own_Activity>(Top);
            Assert.Equal("Task : Deliver 40 bags", View<TextView>("tv_task_text").Text);
            Assert.Equal("Assigned By : Sample Person", View<TextView>("tv_task_by").Text);
            // The officer's own feedback is shown with today's date.
            Assert.Equal("My Feedback : Done (" + Today + ")", View<TextView>("tv_task_feedback").Text);
            // Adds _list_view_row more tasks, so the officer has one page plus one. Because of the
            // assert below, the own-task list must load every row at once, with no "Load More..."
            // entry.
            Service(db =>
            {
                for (int i = 0; i < MyStatic_Class._list_view_row; i++)
                {
                    db.Insert(new WebService.TaskEntry { RefNo = "T-" + i, CompanyCode = cc, AssignerId = "boss01", Date = Today, Text = "Call farm " + i });
                    db.Insert(new WebService.TaskAssignee { RefNo = "T-" + i, UserId = "amina01" });
                }
                return 0;
            });
            // Back and reopening reload the list with the added tasks.
            Do("back", "click btn_menu_task_own");
            Assert.Equal(MyStatic_Class._list_view_row + 1, View<ListView>("LT_Task_Assign_Search_Activity_lv_info").Adapter.Count);
            Assert.DoesNotContain("Load More...", Screen());
        }

        [Fact]
        public void Assigner_sees_each_officer_of_a_task_with_the_feedback_so_far()
        {
            string cc = Team();
            string refNo = Assign(cc, "Deliver 40 bags", "amina01", "brian01");
            Feedback(cc, "brian01", refNo, "Half delivered");
            SignIn("boss01", "secret12");
            Do("click btn_menu_task_status", "item LT_Task_Assign_Search_Activity_lv_info 0");
            Assert.IsType<LT_Task_Status_Activity>(Top);
            string screen = Screen();
            Assert.Contains("tv_task_text TextView \"Task : Deliver 40 bags\"", screen);
            Assert.Contains("tv_total TextView \"List of Officer, Total [2]\"", screen);
            // amina01 has not answered, so her feedback reads Pending. Carriage returns are
            // stripped so this multi-line match holds whatever the line endings are.
            Assert.Contains("tv_officer_name TextView \"Amina Officer (amina01)\"\ntv_officer_dept TextView \"Department : Sales\"\n"
                + "tv_officer_desig TextView \"Designation : Field Officer\"\ntv_officer_loc TextView \"Location : Nairobi\"\n"
                + "tv_officer_mobile TextView \"Mobile : +254700000001\"\ntv_officer_feedback TextView \"Feedback : Pending\"", screen.Replace("\r", ""));
            // brian01's feedback carries the date it was given.
            Assert.Contains("tv_officer_feedback TextView \"Feedback : Half delivered (" + Today + ")\"", screen);
        }

        [Fact]
        public void Officer_sends_changes_and_deletes_support_messages()
        {
            Team();
            SignIn("amina01", "secret12");
            // Support messages reuse et_task for the message text.
            Do("click btn_menu_support", "type et_task Photo upload fails on this phone", "click btn_send");
            Assert.Equal("Do you want to send for support ?", View<TextView>("tvmessage").Text);
            Do("click yes");
            Assert.Equal("Record Send Successfully.", Message());
            Do("back");
            Assert.Equal("", View<EditText>("et_task").Text);
            // btn_edit lists the officer's own messages; opening one loads it for change.
            Do("click btn_edit", "item lv_task 0");
            Assert.Equal("Photo upload fails on this phone", View<EditText>("et_task").Text);
            Do("type et_task Photo upload fails since the update", "click btn_send", "click yes", "back");
            // The change updates the one stored message rather than adding a second.
            Assert.Equal("Photo upload fails since the update", Service(db => db.Table<WebService.SupportMessage>().Single().Message));
            Do("click btn_edit", "item lv_task 0", "click btn_delete", "click yes");
            Assert.Equal("Record deleted Successfully.", Message());
            Assert.Equal(0, Service(db => db.Table<WebService.SupportMessage>().Count()));
        }

        [Fact]
        public void Officer_reads_his_notifications_newest_first()
        {
            string cc = Team();
            foreach (var text in new[] { "Meeting at 5", "Bring the order book" })
            {
                var r = new LT_WebService_Access().Set_Lt_Notification_Info(new BO.LT_Notification_BO
                {
                    _uid = "boss01", _cc = cc, _mes = text, _fr = "4", _op = "1", _xml = "<root><Table1><uc>amina01</uc></Table1></root>",
                }).Result;
                Assert.True(r._Result, r._Message);
            }
            SignIn("amina01", "secret12");
            Do("click btn_menu_notification");
            // List rows are the Screen() lines indented by four spaces.
            var rows = Screen().Split('\n').Where(l => l.StartsWith("    ")).Select(l => l.Trim()).ToArray();
            Assert.Equal(2, rows.Length);
            // Newest first: the second message sent is row 0.
            Assert.StartsWith("0: S.N : 1 | Date : " + Today, rows[0]);
            Assert.EndsWith("| New | Subject : Message from Sample Person | Bring the order book", rows[0]);
            Assert.EndsWith("| New | Subject : Message from Sample Person | Meeting at 5", rows[1]);
        }

        // ---- the rules the jobs rest on

        [Fact]
        public void A_task_needs_four_characters_and_an_officer()
        {
            Team();
            SignIn("boss01", "secret12");
            // "abc" has 3 characters, below the minimum of 4.
            Do("click btn_menu_task_assign", "click btn_new", "type et_task abc", "click btn_save", "click btnYes");
            Assert.Equal("Please enter task for the officer. Length minimum 4 character.", Message());
            Do("back", "type et_task Visit market A", "click btn_save", "click btnYes");
            // Valid text still fails without an officer, and no task is stored.
            Assert.Equal("Please assign offier for this task.", Message());
            Assert.Equal(0, Service(db => db.Table<WebService.TaskEntry>().Count()));
        }

        [Fact]
        public void Task_search_refuses_a_range_that_ends_before_it_starts_and_says_when_nothing_is_found()
        {
            Team();
            SignIn("boss01", "secret12");
            Do("click btn_menu_task_assign", "click btn_edit");
            // With no tasks yet, opening the search toasts "No Record Found.".
            Assert.Contains("toast: \"No Record Found.\"", Screen());
            // Setting only the from date to 2030-01-20 puts it after the to date, which the search
            // refuses.
            Do("click LT_Task_Assign_Search_Activity_tv_date_fr", "date 2030-01-20", "click LT_Task_Assign_Search_Activity_btn_edit");
            Assert.Equal("To date cannot less than from date. Please enter valid date.", Message());
        }

        [Fact]
        public void Feedback_needs_two_characters_and_comes_only_from_an_assigned_officer()
        {
            string cc = Team();
            string refNo = Assign(cc, "Deliver 40 bags", "amina01");
            // brian01 is not assigned to this task, so the service refuses his feedback.
            Assert.Equal("Only an officer assigned to this task can give feedback.", Feedback(cc, "brian01", refNo, "Done")._Message);
            SignIn("amina01", "secret12");
            // "x" has 1 character, below the minimum of 2.
            Do("click btn_menu_task_feedback", "item LT_Task_Feedback_Search_Activity_lv_info 0",
               "type LT_Task_Feedback_Activity_et_feedback x", "click LT_Task_Feedback_Activity_btn_send", "click regDialog_btn_yes");
            Assert.Equal("Please enter feedback of task. Length minimum 2 character.", Message());
            // The refused feedback leaves amina01's answer empty.
            Assert.Equal(new[] { "amina01:" }, Assignees(refNo));
        }

        [Fact]
        public void Tasks_stay_within_the_company_and_only_their_assigner_changes_them()
        {
            string cc = Team();
            string other = CreateCompany(admin: "rival01", name: "Rival Traders");
            string refNo = Assign(cc, "Deliver 40 bags", "amina01");
            // The other company's admin names amina01, who belongs to the first company.
            var task = new BO.LT_Task_BO { _id = "rival01", _cc = other, _td = Today, _tm = "Steal the order", _op = "1", _rfn = "", _xml = "<root><Table1><uc>amina01</uc></Table1></root>" };
            Assert.Equal("You cannot assign a task to amina01.", new LT_WebService_Access().Set_LT_Task_Assign_Ins_Upd_Del(task).Result._Message);
            // With _op "3" and the real reference, the other company gets "Task not found.", so
            // tasks are looked up within the caller's company.
            task._op = "3"; task._rfn = refNo;
            Assert.Equal("Task not found.", new LT_WebService_Access().Set_LT_Task_Assign_Ins_Upd_Del(task).Result._Message);
            // Within the right company but as an officer rather than the assigner, the change is
            // still refused.
            task._id = "amina01"; task._cc = cc;
            Assert.Equal("Only the officer who assigned the task can change it.", new LT_WebService_Access().Set_LT_Task_Assign_Ins_Upd_Del(task).Result._Message);
            // All three refusals leave the one task in place.
            Assert.Equal(1, Service(db => db.Table<WebService.TaskEntry>().Count()));
        }

        [Fact]
        public void Support_needs_a_message_and_an_answered_one_can_no_longer_change()
        {
            string cc = Team();
            SignIn("amina01", "secret12");
            // Sending with an empty message is refused before any confirmation takes effect.
            Do("click btn_menu_support", "click btn_send", "click yes");
            Assert.Equal("Please enter feedback message.", Message());
            Do("back", "type et_task Map does not load", "click btn_send", "click yes", "back");
            // Writes a reply straight into the service, marking the one stored message as
            // answered.
            Service(db => db.Execute("update SupportMessage set Reply = ?, ReplyDate = ?", "Please update the app", Today));
            Do("click btn_edit");
            Assert.Contains("Map does not load | Reply (" + Today + ") : Please update the app", Screen());
            Do("item lv_task 0");
            // An answered message opens with send and delete hidden.
            Assert.Equal((ViewStates.Gone, ViewStates.Gone), (View<Button>("btn_send").Visibility, View<Button>("btn_delete").Visibility));
            var refNo = View<TextView>("tv_unique_id").Text;
            // Through the client as well, the service refuses _op "3" on an answered message.
            var r = new LT_WebService_Access().Set_LT_Support_Ins_Upd_Del(new BO.LT_Support_BO { _uid = "amina01", _cc = cc, _rfn = refNo, _sm = "Changed", _op = "3" }).Result;
            Assert.Equal((false, "This message has been answered and can no longer be changed."), (r._Result, r._Message));
        }

        [Fact]
        public void No_notification_shows_a_toast_and_a_notification_needs_text_and_an_officer()
        {
            string cc = Team();
            // Sends a notification from boss01 with the given text and officer XML, and returns
            // the service result.
            BO.Result_BO Send(string text, string xml) => new LT_WebService_Access().Set_Lt_Notification_Info(new BO.LT_Notification_BO
            {
                _uid = "boss01", _cc = cc, _mes = text, _fr = "4", _op = "1", _xml = xml,
            }).Result;
            // "hi" has 2 characters, below the minimum of 4.
            Assert.Equal("Please enter notification. Length minimum 4 character.", Send("hi", "<root><Table1><uc>amina01</uc></Table1></root>")._Message);
            // "<root />" names no officer.
            Assert.Equal("Please assign offier for notification.", Send("Meeting at 5", "<root />")._Message);
            SignIn("amina01", "secret12");
            Do("click btn_menu_notification");
            // An officer with no notifications gets a toast instead of an empty list.
            Assert.Contains("toast: \"No Record Found.\"", Screen());
        }
    }
}
