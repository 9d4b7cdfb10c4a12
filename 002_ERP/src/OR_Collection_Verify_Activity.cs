using Android.App;
using Android.Content;

namespace ERP
{
    /// <summary>
    /// Lists the company's pending collections. A tap opens Collection Entry read-only for verify or
    /// decline ("refno" and "option" = "2", both strings); the list is loaded again when it returns Ok.
    /// </summary>
    [Activity(Label = "Collection Verify", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Collection_Verify_Activity : OR_Collection_Search_Activity
    {
        protected override string Header_Text => "Collection Verify";
        // Pending collections only.
        protected override string Status_Filter => "1";

        protected override void Open_Collection(string ref_no)
        {
            Intent intent = new Intent(this, typeof(OR_CollectionEntry_Activity));
            intent.PutExtra("refno", ref_no);
            intent.PutExtra("option", "2");
            StartActivityForResult(intent, 1);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Verified or declined: the collection is no longer pending.
            if (requestCode == 1 && resultCode == Result.Ok)
            {
                Populate_ListView();
            }
        }
    }
}
