/*
 * Shows the signed-in dealer's point balance and a list of gift schemes sorted by the points each
 * costs. OnCreate reads the dealer id from shared preferences and then starts two loads that run
 * at the same time. One load fetches the balance on a worker thread and writes it to a text view.
 * The other fetches the schemes, maps them into list items, and posts a new adapter to the main
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nordalor.Model;
using Nordalor.NordalorNewMBServices;

namespace Nordalor
{
    [Activity(Label = "SelectDealerGiftActivity")]
    public class SelectDealerGiftActivity : Activity
    {
        ProgressBar pb;
        ListView lstViewData;
        TextView txtDealerPoints;

        long DealerId;
        List<DealerGiftItems> GiftList;
        NordalorNewMBServices.NordalorNewWebServices myserves = new NordalorNewMBServices.NordalorNewWebServices();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SelectDealerGift);

            ISharedPreferences pref = global::Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string DealerIDString = pref.GetString("CustId", null);
            // If the "CustId" preference is missing, GetString returns null and Convert.ToInt64
            // turns that into 0. A non-numeric stored value throws here instead.
            DealerId = Convert.ToInt64(DealerIDString);
            string CustomerType = pref.GetString("CustType", null);

            pb = FindViewById<ProgressBar>(Resource.Id.pbDealerGift);
            pb.Visibility = ViewStates.Invisible;
            lstViewData = FindViewById<ListView>(Resource.Id.listView2);
            txtDealerPoints = FindViewById<TextView>(Resource.Id.textView2);

            // Both methods are async void, so neither is awaited. OnCreate returns while both web
            // calls are still running, and either one may finish first.
            LoadDealerPoints();
            LoadDealerGifts();
        }
        private async void LoadDealerPoints()
        {
            // The service call runs on a thread-pool thread. The await then resumes on the UI
            // thread, which is why the text view can be set directly afterwards.
            decimal Points = await Task.Run(() => myserves.GetDealerPointsPoints(DealerId));
            txtDealerPoints.Text = "Dealer Points: " + Points.ToString();
        }
        private async void LoadDealerGifts()
        {
            // The progress bar covers only the gift load, not the points load above.
            pb.Visibility = ViewStates.Visible;
            await LoadGifts();
            pb.Visibility = ViewStates.Gone;
        }
        private async Task LoadGifts()
        {
            await Task.Run(() =>
            {
                try
                {
                    List<DealerGiftItems> lst = new List<DealerGiftItems>();
                    GiftList = new List<DealerGiftItems>();
                    List<DealerGiftScheme> allGifts = myserves.LoadDealerGiftScheme().ToList();

                    foreach (var item in allGifts)
                    {
                        DealerGiftItems objGift = new DealerGiftItems();
                        objGift.SchemeID = item.SchemeId;
                        objGift.GiftName = item.Gift;
                        objGift.GiftPoints = item.GiftPoints;
                        lst.Add(objGift);
                    }
                    // Sorts by GiftPoints in ascending order. For example, schemes costing 500,
                    // 100 and 250 are listed as 100, 250, 500.
                    GiftList = lst.OrderBy(i => i.GiftPoints).ToList();
                    // This runs on the worker thread, so it posts the adapter change rather than
                    // touching the view. If the fetch or the mapping throws, the empty catch skips
                    // this call and no adapter is set.
                    LoadGiftItemstoListview();
                }
                catch (Exception ex)
                {

                }
            });
        }
        public void LoadGiftItemstoListview()
        {
            // Views may only be changed on the main thread. A handler on the main looper queues
            // the runnable there. The lambda reads GiftList when it runs, not when it is posted.
            Handler mainRun = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                lstViewData.Adapter = new DealerGiftListViewAdapter(this, GiftList);
            });
            mainRun.Post(myRunnable);
        }
    }
}
