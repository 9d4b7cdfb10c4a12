/*
 * Runs a single form screen for creating, editing, deleting and locking customer records, with
 * each spinner's choices backed by a list read from the local temp database. The screen moves
 * between three button states: idle (New, Edit), new entry (Undo, Send) and editing a customer
 * picked in LT_Customer_Search_Activity (Undo, Edit, Delete, Send, plus Lock for admins). Every
 * write goes through Set_LT_Customer_Ins_Upd_Del, which builds an LT_Customer_BO from the form,
 * tags it with an operation number and sends it to the web service on a background thread. GPS
 * coordinates come either from a device fix or from LT_Location_LatLng_On_Map_Activity, and
 * OnActivityResult writes picked customers (request code 1) and map coordinates (request code 2)
 * back into the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading;
using Android.Content.PM;

namespace ERP
{
    /// <summary>
    /// Listing Orientation and ScreenSize in ConfigurationChanges stops Android from recreating the
    /// activity on rotation, so the typed form, the loaded lists and the record held in _cbo
    /// survive turning the device.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Entry_Activity : Activity
    {
        /// <summary>
        /// Holds the id of the customer being edited; an empty value marks the form as a new
        /// customer, which makes the send button choose operation 1 instead of 2.
        /// </summary>
        private TextView tv_cid;
        private EditText et_customer_name, et_customer_address, et_customer_email, et_customer_mobile, et_breed, et_gps_latitude, et_gps_longitude;
        private Button btn_loc;
        private Spinner spinner_customer_location, spinner_officer, spinner_flock, spinner_tpec, spinner_cust_type, spinner_status;
        private Button btn_new, btn_edit, btn_send, btn_delete, btn_undo, btn_lock;
        /// <summary>
        /// Each list runs parallel to one spinner: saving reads
        /// list[spinner.SelectedItemPosition]._Code and loading searches the list for a code and
        /// selects that same index, so a spinner's items must be in the same order as its list.
        /// </summary>
        private List<BO.Master_BO> list_cust_loc, list_officer, list_flock, list_tpec, list_customer_type, list_status;
        /// <summary>
        /// Set from the "option" extra when a customer comes back from the search screen.
        /// </summary>
        private int _option = 0;
        /// <summary>
        /// The signed-in user's own record, read in FindViews; its _cc and _uid are stamped on
        /// every record sent, and _isadmin decides whether the lock button appears.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// The customer last returned by the search screen; the lock dialog reads its _st, so it
        /// reflects the stored record rather than what is currently typed in the form.
        /// </summary>
        private BO.LT_Customer_BO _cbo = new BO.LT_Customer_BO();
        private Android.Gms.Ads.AdView adView;
        /// <summary>
        /// The order matters: FindViews fills the view fields and _me that HandleEvents and
        /// Initial_View use; if a button field were still null, HandleEvents would throw at it and
        /// its empty catch would leave that button and the ones after it without handlers.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Customer_Entry_Page);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            try
            {
                // Read before anything else so that _me is ready for the admin check in
                // Populate_Customer_Info and for the ids stamped on sent records.
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.tv_header_text).Text = "CUSTOMER ENTRY";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imgUser));
                tv_cid = FindViewById<TextView>(Resource.Id.tv_cid);
                et_customer_name = FindViewById<EditText>(Resource.Id.et_customer_name);
                et_customer_address = FindViewById<EditText>(Resource.Id.et_customer_address);
                et_customer_email = FindViewById<EditText>(Resource.Id.et_customer_email);
                et_customer_mobile = FindViewById<EditText>(Resource.Id.et_customer_mobile);
                et_breed = FindViewById<EditText>(Resource.Id.et_breed);
                et_gps_latitude = FindViewById<EditText>(Resource.Id.et_gps_latitude);
                et_gps_longitude = FindViewById<EditText>(Resource.Id.et_gps_longitude);
                btn_loc = FindViewById<Button>(Resource.Id.btn_loc);
                spinner_customer_location = FindViewById<Spinner>(Resource.Id.spinner_customer_location);
                spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
                spinner_flock = FindViewById<Spinner>(Resource.Id.spinner_flock);
                spinner_tpec = FindViewById<Spinner>(Resource.Id.spinner_tpec);
                spinner_cust_type = FindViewById<Spinner>(Resource.Id.spinner_cust_type);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
                // The layout's numbered buttons map as btn_1 edit, btn_2 delete, btn_3 send and
                // btn_4 lock.
                btn_edit = FindViewById<Button>(Resource.Id.btn_1);
                btn_send = FindViewById<Button>(Resource.Id.btn_3);
                btn_delete = FindViewById<Button>(Resource.Id.btn_2);
                btn_new = FindViewById<Button>(Resource.Id.btn_new);
                btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
                btn_lock = FindViewById<Button>(Resource.Id.btn_4);
                // Puts the screen in its idle state: only New and Edit visible and the form
                // cleared.
                Initialize_Button();
                // Requests focus on the root layout rather than leaving it on the first text field
                // when the page opens.
                FindViewById<RelativeLayout>(Resource.Id.rrt).RequestFocus();
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            try
            {
                btn_new.Click += Btn_new_Click;
                btn_edit.Click += Btn_edit_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;
                btn_undo.Click += Btn_Undo_Click;
                btn_loc.Click += Btn_Loc_Click;
                btn_lock.Click += Btn_Lock_Click;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The lists are read before any spinner is filled; the status, location, flock and TPEC
        /// loaders do not receive a list, so what they load must come in the same order as the
        /// matching Get_*_List call for the index lookups to line up. If any call throws, the empty
        /// catch leaves the later lists null and their spinners empty, and saving then stops at the
        /// matching "Please select" message.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                list_status = new TempDatabase_Update().Get_Status_List();
                list_cust_loc = new TempDatabase_Update().Get_SalesLocation_List();
                list_officer = new TempDatabase_Update().Get_Officer_List();
                list_customer_type = new TempDatabase_Update().Get_Customer_Type_List();
                list_flock = new TempDatabase_Update().Get_Customer_FlockSize_List();
                list_tpec = new TempDatabase_Update().Get_Customer_TPEC_List();
                new LT_Load_Spinner().Load_Status(this, spinner_status);
                new LT_Load_Spinner().LT_Load_Sales_Location(this, spinner_customer_location);
                new LT_Load_Spinner().LT_Load_Customer_Flock(this, spinner_flock);
                new LT_Load_Spinner().LT_Load_Customer_TPEC(this, spinner_tpec);
                new LT_Load_Spinner().LT_Load_User(this, spinner_officer, list_officer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_cust_type, list_customer_type);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The lock button is made visible only by Populate_Customer_Info for an admin, so this
        /// runs on a loaded record. Both the dialog text and the operation follow _cbo._st: a
        /// stored "LOCK" in any letter case asks to unlock and sends 5, any other status asks to
        /// lock and sends 4. Example: _st "Lock" becomes "LOCK", so the message reads "Do you want
        /// to unlock ?" and Set_LT_Customer_Ins_Upd_Del(5) runs.
        /// </summary>
        private void Btn_Lock_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View alertView = LayoutInflater.Inflate(Resource.Layout.Logout_Alert, null);
                Button btn_yes = alertView.FindViewById<Button>(Resource.Id.btn_alert_yes);
                Button btn_no = alertView.FindViewById<Button>(Resource.Id.btn_alert_no);
                TextView tv_header = alertView.FindViewById<TextView>(Resource.Id.tv_header_text);
                TextView tv_message = alertView.FindViewById<TextView>(Resource.Id.tvmes);
                tv_header.Text = "Info";
                tv_message.Text = "Do you want to " + (_cbo._st.ToUpper() == "LOCK" ? "unlock" : "lock") + " ?";
                alert.SetView(alertView);
                AlertDialog ad = alert.Create(); ad.Show();
                btn_yes.Click += (object sender1, EventArgs e1) =>
                {
                    // Disabled before the dialog closes, so a second tap cannot send the same
                    // operation twice.
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    // The whole current form is sent with the lock operation, so the name check
                    // and every spinner check in Set_LT_Customer_Ins_Upd_Del still apply.
                    Set_LT_Customer_Ins_Upd_Del(_cbo._st.ToUpper() == "LOCK" ? 5 : 4);
                };
                btn_no.Click += (object sender1, EventArgs e1) =>
                {
                    ad.Dismiss();
                };
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the latitude field is checked before confirming; the operation is 1 when tv_cid is
        /// empty (a new customer) and 2 when a loaded record's id is shown.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                if (et_gps_latitude.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please add GPS location for customer from GPS button.");
                    return;
                }
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View alertView = LayoutInflater.Inflate(Resource.Layout.Logout_Alert, null);
                Button btn_yes = alertView.FindViewById<Button>(Resource.Id.btn_alert_yes);
                Button btn_no = alertView.FindViewById<Button>(Resource.Id.btn_alert_no);
                TextView tv_header = alertView.FindViewById<TextView>(Resource.Id.tv_header_text);
                TextView tv_message = alertView.FindViewById<TextView>(Resource.Id.tvmes);
                tv_header.Text = "Info";
                tv_message.Text = "Do you want to save ?";
                alert.SetView(alertView);
                AlertDialog ad = alert.Create(); ad.Show();
                btn_yes.Click += (object sender1, EventArgs e1) =>
                {
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    Set_LT_Customer_Ins_Upd_Del(tv_cid.Text == "" ? 1 : 2);
                };
                btn_no.Click += (object sender1, EventArgs e1) =>
                {
                    ad.Dismiss();
                };
            }
            catch { }
        }
        /// <summary>
        /// Connectivity is checked here before confirming. Operation 3 is sent with the whole form,
        /// so the record still needs a name and valid spinner choices to go out.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View alertView = LayoutInflater.Inflate(Resource.Layout.Logout_Alert, null);
                Button btn_yes = alertView.FindViewById<Button>(Resource.Id.btn_alert_yes);
                Button btn_no = alertView.FindViewById<Button>(Resource.Id.btn_alert_no);
                TextView tv_header = alertView.FindViewById<TextView>(Resource.Id.tv_header_text);
                TextView tv_message = alertView.FindViewById<TextView>(Resource.Id.tvmes);
                tv_header.Text = "Delete Info";
                tv_message.Text = "Do you want to delete ?";
                alert.SetView(alertView);
                AlertDialog ad = alert.Create(); ad.Show();
                btn_yes.Click += (object sender1, EventArgs e1) =>
                {
                    btn_yes.Enabled = false;
                    ad.Dismiss();
                    Set_LT_Customer_Ins_Upd_Del(3);
                };
                btn_no.Click += (object sender1, EventArgs e1) =>
                {
                    ad.Dismiss();
                };
            }
            catch { }
        }

        /// <summary>
        /// Opens the customer search screen with option 1 under request code 1; the picked customer
        /// arrives in OnActivityResult, not here.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Customer_Search_Activity));
                intent.PutExtra("option", 1);
                StartActivityForResult(intent, 1);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// With an empty latitude it first gets a device fix and opens the map there; with a
        /// latitude already present it opens the map at the typed values without a fix. Either way
        /// the map screen starts under request code 2, and OnActivityResult copies its lat and lng
        /// back into the form. Only the customer name is passed along, inside an LT_User_BO
        /// serialized to JSON.
        /// </summary>
        private void Btn_Loc_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service For GPS Latitude and Longitude.");
                    return;
                }
                if (et_gps_latitude.Text.Trim() == "")
                {
                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading GPS location...");
                    try
                    {
                        prodialog.Show();
                        // The fix is awaited on a new thread so the UI thread stays free while the
                        // progress dialog shows; the form is read and the map screen started
                        // inside RunOnUiThread.
                        new Thread(new ThreadStart(async delegate
                        {
                            try
                            {
                                BO.LT_Location_BO bo = new BO.LT_Location_BO();
                                bo = await new GoogleMap_Utility().Get_Latitude_Longitude();
                                RunOnUiThread(() =>
                                {
                                    // A null result or a longitude of "0" is treated as no fix,
                                    // and the map is not opened.
                                    if (bo != null && bo._longitude != "0")
                                    {
                                        BO.LT_User_BO lt_BO = new BO.LT_User_BO();
                                        lt_BO._nm = et_customer_name.Text;
                                        Intent intent = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
                                        intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(lt_BO));
                                        // The fix is used only if the field is still empty; a
                                        // value typed while the fix was loading takes precedence.
                                        intent.PutExtra("lat", et_gps_latitude.Text.Trim() == "" ? bo._latitude : et_gps_latitude.Text.Trim());
                                        intent.PutExtra("lng", et_gps_longitude.Text.Trim() == "" ? bo._longitude : et_gps_longitude.Text.Trim());
                                        StartActivityForResult(intent, 2);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                            }
                            // Reached whether the fetch finished or threw, so a failure still
                            // closes the progress dialog.
                            prodialog.Dismiss();
                        })).Start();
                    }
                    catch { }
                }
                else
                {
                    BO.LT_User_BO lt_BO = new BO.LT_User_BO();
                    lt_BO._nm = et_customer_name.Text;
                    Intent intent = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
                    intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(lt_BO));
                    intent.PutExtra("lat", et_gps_latitude.Text.Trim());
                    intent.PutExtra("lng", et_gps_longitude.Text.Trim());
                    StartActivityForResult(intent, 2);
                }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Drops whatever is on the form and returns to the idle New/Edit state without sending
        /// anything.
        /// </summary>
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            Initialize_Button();
        }

        /// <summary>
        /// Requires location services, then switches to the new-entry state.
        /// Initialize_For_Button_New calls Invisible_All_Button, which clears the form, so the
        /// latitude check below finds it empty and a fix is requested for each new customer. Trace:
        /// tapping New with location on shows Undo and Send on an empty form, then the fix arrives
        /// and Load_GPS_Info fills latitude and longitude.
        /// </summary>
        private async void Btn_new_Click(object sender, EventArgs e)
        {
            try
            {

                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service For GPS Latitude and Longitude.");
                    return;
                }
                Initialize_For_Button_New();
                if (et_gps_latitude.Text.Trim() == "")
                {
                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading GPS location...");
                    try
                    {
                        prodialog.Show();
                        new Thread(new ThreadStart(async delegate
                        {
                            try
                            {
                                BO.LT_Location_BO bo = new BO.LT_Location_BO();
                                bo = await new GoogleMap_Utility().Get_Latitude_Longitude();
                                RunOnUiThread(() =>
                                {
                                    // Same no-fix rule as the GPS button: a null result or a "0"
                                    // longitude leaves the fields empty, and Send then refuses
                                    // until a location is added through the GPS button.
                                    if (bo != null && bo._longitude != "0")
                                    {
                                        Load_GPS_Info(bo);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                            }
                            prodialog.Dismiss();
                        })).Start();
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Request code 1 is the search screen and 2 the map screen; a cancelled result on either
        /// leaves the form as it was. Initialize_For_Edit must run before Populate_Customer_Info,
        /// because its Invisible_All_Button clears the form; in the other order the loaded customer
        /// would be wiped.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    Initialize_For_Edit();
                    _option = data.GetIntExtra("option", 0);
                    // The chosen customer comes back as JSON in the "LT_Customer_BO" extra and
                    // replaces _cbo, which later drives the lock dialog.
                    _cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.LT_Customer_BO>(data.GetStringExtra("LT_Customer_BO"));
                    Populate_Customer_Info();
                }
                if (requestCode == 2 && resultCode == Result.Ok)
                {
                    et_gps_latitude.Text = data.GetStringExtra("lat");
                    et_gps_longitude.Text = data.GetStringExtra("lng");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies _cbo's text fields into the form, then selects each spinner by finding the list
        /// index whose _Code matches the record. A code with no match leaves that spinner where it
        /// was. Equals called on a null record field throws, and the catch then skips every spinner
        /// after it.
        /// </summary>
        private void Populate_Customer_Info()
        {
            try
            {
                clear_form();
                tv_cid.Text = _cbo._cid;
                et_customer_name.Text = _cbo._cnm;
                et_customer_address.Text = _cbo._cad;
                et_customer_email.Text = _cbo._cem;
                et_customer_mobile.Text = _cbo._cmo;
                et_breed.Text = _cbo._cbreed;
                et_gps_latitude.Text = _cbo._lat;
                et_gps_longitude.Text = _cbo._lng;

                // Lock appears only for admins, and its icon shows the action a tap will take: the
                // unlock icon for a locked record, the lock icon otherwise.
                if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
                {
                    btn_lock.Visibility = ViewStates.Visible;
                    if (_cbo._st.ToUpper() == "LOCK")
                    {
                        btn_lock.SetBackgroundResource(Resource.Drawable.ic_unlock_icon);
                    }
                    else
                    {
                        btn_lock.SetBackgroundResource(Resource.Drawable.ic_lock_icon);
                    }
                }


                // Example: if _cbo._lid equals the second entry's _Code, the loop stops at i = 1,
                // selects the second location and skips the rest.
                for (int i = 0; i < list_cust_loc.Count; i++)
                {
                    if (_cbo._lid.Equals(list_cust_loc[i]._Code))
                    {
                        spinner_customer_location.SetSelection(i);
                        break;
                    }
                }
                for (int i = 0; i < list_officer.Count; i++)
                {
                    if (_cbo._oid.Equals(list_officer[i]._Code))
                    {
                        spinner_officer.SetSelection(i);
                        break;
                    }
                }
                for (int i = 0; i < list_status.Count; i++)
                {
                    // A locked row carries "LOCK" in _st; its status is then read from _st_a, the status name.
                    if (_cbo._st.ToUpper() == "LOCK" ? _cbo._st_a == list_status[i]._Name : _cbo._st.Equals(list_status[i]._Code))
                    {
                        spinner_status.SetSelection(i);
                        break;
                    }
                }
                for (int i = 0; i < list_customer_type.Count; i++)
                {
                    if (_cbo._ctype.Equals(list_customer_type[i]._Code))
                    {
                        spinner_cust_type.SetSelection(i);
                        break;
                    }
                }
                for (int i = 0; i < list_flock.Count; i++)
                {
                    if (_cbo._fid.Equals(list_flock[i]._Code))
                    {
                        spinner_flock.SetSelection(i);
                        break;
                    }
                }
                for (int i = 0; i < list_tpec.Count; i++)
                {
                    if (_cbo._tid.Equals(list_tpec[i]._Code))
                    {
                        spinner_tpec.SetSelection(i);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Clears only the id and text fields; spinner selections stay as they are, so a new entry
        /// starts from the last chosen values. Emptying tv_cid is what makes the next send an
        /// insert.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_cid.Text = "";
                et_customer_name.Text = "";
                et_customer_address.Text = "";
                et_customer_email.Text = "";
                et_customer_mobile.Text = "";
                et_breed.Text = "";
                et_gps_latitude.Text = "";
                et_gps_longitude.Text = "";
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds a fresh LT_Customer_BO from the screen rather than reusing _cbo, so every
        /// operation the callers pass (1 and 2 from send, 3 from delete, 4 and 5 from lock) carries
        /// the current form values. Checks run in order and the first failure shows its message and
        /// returns without sending.
        /// </summary>
        private async void Set_LT_Customer_Ins_Upd_Del(int Option)
        {
            try
            {
                if (et_customer_name.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please eneter customer name.");
                    return;
                }
                else
                {
                    BO.LT_Customer_BO cbo = new BO.LT_Customer_BO();
                    cbo._cid = tv_cid.Text.Trim();
                    // Concatenating with "" turns the values into strings, mapping a null _cc to
                    // ""; an Option of 2 becomes "2" in _op.
                    cbo._cc = _me._cc + "";
                    cbo._cnm = et_customer_name.Text.Trim();
                    cbo._cad = et_customer_address.Text.Trim();
                    cbo._cem = et_customer_email.Text.Trim();
                    cbo._cmo = et_customer_mobile.Text.Trim();
                    cbo._cbreed = et_breed.Text.Trim();
                    cbo._lat = et_gps_latitude.Text.Trim();
                    cbo._lng = et_gps_longitude.Text.Trim();
                    cbo._uid = _me._uid;
                    cbo._op = Option + "";
                    try
                    {
                        // Each spinner lookup is wrapped so a missing choice stops the send: an
                        // empty spinner reports position -1 and an unloaded list is null, and
                        // either makes the indexing throw. Example: no locations loaded gives
                        // SelectedItemPosition -1, list_cust_loc[-1] throws, and "Please select
                        // customer location." is shown.
                        cbo._lid = list_cust_loc[spinner_customer_location.SelectedItemPosition]._Code;
                    }
                    catch (Exception ex)
                    {
                        new MyMessageForm().Information_Message(this, "Please select customer location.");
                        return;
                    }
                    try
                    {
                        cbo._oid = list_officer[spinner_officer.SelectedItemPosition]._Code;
                    }
                    catch (Exception ex)
                    {
                        new MyMessageForm().Information_Message(this, "Please select officer.");
                        return;
                    }
                    try
                    {
                        cbo._ctype = list_customer_type[spinner_cust_type.SelectedItemPosition]._Code;
                    }
                    catch (Exception ex)
                    {
                        new MyMessageForm().Information_Message(this, "Please select customer type.");
                        return;
                    }
                    try
                    {
                        cbo._st = list_status[spinner_status.SelectedItemPosition]._Code;
                    }
                    catch (Exception ex)
                    {
                        new MyMessageForm().Information_Message(this, "Please select customer status.");
                        return;
                    }
                    try
                    {
                        cbo._fid = list_flock[spinner_flock.SelectedItemPosition]._Code;
                    }
                    catch (Exception ex)
                    {
                        new MyMessageForm().Information_Message(this, "Please select flock size.");
                        return;
                    }
                    try
                    {
                        cbo._tid = list_tpec[spinner_tpec.SelectedItemPosition]._Code;
                    }
                    catch (Exception ex)
                    {
                        new MyMessageForm().Information_Message(this, "Please select tpec.");
                        return;
                    }
                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending...");
                    try
                    {
                        prodialog.Show();
                        // The web call is awaited off the UI thread and its result shown through
                        // RunOnUiThread. On success the form resets to idle via Initialize_Button;
                        // on failure it stays filled so the user can correct and resend. If the
                        // call throws, no message is shown and only the progress dialog closes.
                        new Thread(new ThreadStart(async delegate
                        {
                            try
                            {
                                BO.Result_BO bo = new BO.Result_BO();
                                bo = await new LT_WebService_Access().Set_LT_Customer_Ins_Upd_Del(cbo);

                                RunOnUiThread(() =>
                                {
                                    if (bo._Result)
                                    {
                                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                                        Initialize_Button();
                                    }
                                    else
                                    {
                                        new MyMessageForm().Information_Message(this, bo._Message);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                            }
                            prodialog.Dismiss();
                        })).Start();
                    }
                    catch { }
                }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Expects a non-null bo; its caller checks that before calling.
        /// </summary>
        private void Load_GPS_Info(BO.LT_Location_BO bo)
        {
            et_gps_latitude.Text = bo._latitude;
            et_gps_longitude.Text = bo._longitude;
        }
        /// <summary>
        /// Hides every action button and clears the form; each state method below starts from this
        /// blank state and then shows only its own buttons.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_new.Visibility = ViewStates.Gone;
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            btn_lock.Visibility = ViewStates.Gone;
            clear_form();
        }

        /// <summary>
        /// The idle state, used at start, on Undo and after a successful send.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_new.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            clear_form();
        }

        /// <summary>
        /// New-entry state: only Undo and Send are visible, so Edit, Delete and Lock cannot act on
        /// a half-typed new customer.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The edit state keeps Edit visible so another customer can be searched without going
        /// back; Lock stays hidden here and is shown afterwards by Populate_Customer_Info for
        /// admins.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Back asks for confirmation, and Yes calls the base handler, which finishes the activity
        /// and drops unsent input. If the dialog cannot be built, the catch goes back at once so
        /// the user is not left on the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View alertView = LayoutInflater.Inflate(Resource.Layout.Logout_Alert, null);
                Button btn_yes = alertView.FindViewById<Button>(Resource.Id.btn_alert_yes);
                Button btn_no = alertView.FindViewById<Button>(Resource.Id.btn_alert_no);
                TextView tv_header = alertView.FindViewById<TextView>(Resource.Id.tv_header_text);
                TextView tv_message = alertView.FindViewById<TextView>(Resource.Id.tvmes);
                tv_header.Text = "Back Info";
                tv_message.Text = "Do you want to back ?";
                alert.SetView(alertView);
                AlertDialog ad = alert.Create(); ad.Show();
                btn_yes.Click += (object sender1, EventArgs e1) =>
                {
                    ad.Dismiss();
                    base.OnBackPressed();
                };
                btn_no.Click += (object sender1, EventArgs e1) =>
                {
                    ad.Dismiss();
                };
            }
            catch (Exception ex)
            {
                base.OnBackPressed();
            }
        }
    }
}
