/*
 * Shows the signed-in electrician's point balance and a list of electrician gift schemes ordered
 * by cost. OnCreate takes the id from the "CustId" shared preference and starts two unawaited
 * async loads. The first fetches the balance on a worker thread and sets the label after the
 * await, back on the UI thread. The second fetches the schemes in the background, copies each into
 * an ElectricianGiftItems sorted by GiftPoints, and hands the list to the main thread for binding.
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
    [Activity(Label = "SelectElectricianGiftActivity")]
    public class SelectElectricianGiftActivity : Activity
    {
        ProgressBar pb;
        ListView lstViewData;
        TextView txtElectPoints;

        long ElectId;
        List<ElectricianGiftItems> GiftList;
        NordalorNewMBServices.NordalorNewWebServices myserves = new NordalorNewMBServices.NordalorNewWebServices();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SelectElectricianGift);

            ISharedPreferences pref = global::Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string ElectIDString = pref.GetString("CustId", null);
            // A null preference value converts to 0. A value that is not a number throws and stops
            // OnCreate at this point.
            ElectId = Convert.ToInt64(ElectIDString);
            string CustomerType = pref.GetString("CustType", null);

            pb = FindViewById<ProgressBar>(Resource.Id.pbElectGift);
            pb.Visibility = ViewStates.Invisible;
            lstViewData = FindViewById<ListView>(Resource.Id.listView4);
            txtElectPoints = FindViewById<TextView>(Resource.Id.textView3);

            // These two calls run concurrently. OnCreate returns at their first awaits, so the
            // points label and the list can fill in either order.
            LoadElectPoints();
            LoadElectGifts();
        }
        private async void LoadElectPoints()
        {
            // Task.Run keeps the network call off the UI thread. The continuation after the await
            // runs on the UI thread, so setting the label here is allowed.
            decimal ElectPoints = await Task.Run(() => myserves.GetElectricianPoints(ElectId));
            txtElectPoints.Text = "Electrician Points: " + ElectPoints.ToString();
        }
        private async void LoadElectGifts()
        {
            pb.Visibility = ViewStates.Visible;
            // The progress bar is hidden once LoadGifts completes, whether or not the list was
            // filled. Errors inside it are caught and do not reach this method.
            await LoadGifts();
            pb.Visibility = ViewStates.Gone;
        }
        private async Task LoadGifts()
        {
            await Task.Run(() =>
            {
                try
                {
                    List<ElectricianGiftItems> lst = new List<ElectricianGiftItems>();
                    GiftList = new List<ElectricianGiftItems>();
                    List<ElectricianGiftScheme> allGifts = myserves.LoadElectricianGiftScheme().ToList();

                    foreach (var item in allGifts)
                    {
                        ElectricianGiftItems objGift = new ElectricianGiftItems();
                        objGift.SchemeID = item.SchemeId;
                        objGift.GiftName = item.Gift;
                        objGift.GiftPoints = item.GiftPoints;
                        lst.Add(objGift);
                    }
                    // Sorts ascending, so the cheapest gift comes first. For example, costs 300,
                    // 50 and 120 display as 50, 120, 300.
                    GiftList = lst.OrderBy(i => i.GiftPoints).ToList();
                    // Reached only when the fetch and mapping succeed. On any exception the catch
                    // is empty and the list view keeps whatever adapter it had.
                    LoadGiftItemstoListview();
                }
                catch (Exception ex)
                {

                }
            });
        }
        public void LoadGiftItemstoListview()
        {
            // Posting to the main looper is needed because this is called from the Task.Run
            // worker, and Android views may only be touched on the main thread.
            Handler mainRun = new Handler(Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                lstViewData.Adapter = new ElectricianGiftListViewAdapter(this, GiftList);
            });
            mainRun.Post(myRunnable);
        }
    }
}
