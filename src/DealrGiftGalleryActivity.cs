/*
 * Lists the dealer's redeemed gifts with their despatch and receipt details. OnCreate reads the
 * customer id, finds the ListView and starts the load without awaiting it. LoadGifts fetches the
 * records on a worker thread, copies them into DealerGiftDespatchItems and sorts them newest
 * redemption first. LoadGiftItemstoListview then posts the adapter assignment to the main looper,
 * with the GiftList field carrying the data from the worker thread to the UI thread.
 */
using Android.App;
using Android.OS;
using Android.Views;
using System;
using Android.Widget;
using System.Collections.Generic;
using Nordalor.NordalorNewMBServices;
using Nordalor.Model;
using System.Threading.Tasks;
using Android.Content;
using System.Linq;
using Android.Runtime;

namespace Nordalor
{
    [Activity(Label = "DealrGiftGalleryActivity")]
    public class DealrGiftGalleryActivity : Activity
    {
        ProgressBar pb;
        ListView lstViewData;
        Nordalor.NordalorNewMBServices.NordalorNewWebServices myserves = new Nordalor.NordalorNewMBServices.NordalorNewWebServices();
        /// <summary>
        /// Parsed from CustId before the load starts; a null value becomes 0.
        /// </summary>
        long DealerId;
        List<Nordalor.Model.DealerGiftDespatchItems> GiftList;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.activity_dealergiftgallery);

            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustId = prefs.GetString("CustId", null);
            DealerId = Convert.ToInt64(CustId);

            string CustType = prefs.GetString("CustType", null);

            #region Gift List View
            lstViewData = FindViewById<ListView>(Resource.Id.lvDealerGiftsDespatch);
            // Must run after lstViewData is assigned, because the runnable posted later sets that
            // ListView's adapter.
            LoadDealerGiftList();

            #endregion
        }

        #region Load Dealer Gift List

        /// <summary>
        /// async void wrapper so OnCreate can start the load without awaiting it.
        /// </summary>
        private async void LoadDealerGiftList()
        {
            await LoadGifts();

        }

        private async Task LoadGifts()
        {
            // The whole body runs on the thread pool, including the blocking service call. Any
            // exception is swallowed before the adapter is posted, so the list stays without an
            // adapter.
            await Task.Run(() =>
            {
                try
                {
                    var lst = new List<DealerGiftDespatchItems>();
                    GiftList = new List<Nordalor.Model.DealerGiftDespatchItems>();

                    var DGiftItems = myserves.LoadDealersGiftGallery(DealerId).ToList();
                    foreach (var item in DGiftItems)
                    {
                        var objGift = new DealerGiftDespatchItems();
                        objGift.RedeemId = item.Dealer_Redeem_Id;
                        objGift.GiftName = item.GiftName;
                        objGift.RedemmPoints = Convert.ToInt32(item.RedeemPoints);
                        objGift.RedeemDate = item.Redeem_Dt;
                        objGift.ReceivedStauts = item.ReceivedStatus;
                        objGift.DespatchDetails = item.DespacthDeatils;
                        objGift.ReceivedDate = item.Received_Date;
                        lst.Add(objGift);
                    }

                    // Newest redemption first: items redeemed on days 3, 1 and 2 are shown in the
                    // order 3, 2, 1.
                    GiftList = lst.OrderByDescending(i => i.RedeemDate).ToList();
                    // Called from the worker thread, so it cannot touch the ListView directly and
                    // instead posts the work.
                    LoadGiftItemstoListview();
                }
                catch (Exception)
                {

                }




            });
        }

        public void LoadGiftItemstoListview()
        {
            // A Handler on the main looper runs the posted runnable on the UI thread, the only
            // thread allowed to change the ListView's adapter.
            Android.OS.Handler handler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                // GiftList is read when the runnable executes, after the sorted list has already
                // been assigned.
                lstViewData.Adapter = new DealerGiftDesptchListViewAdapter(this, GiftList);
            });
            handler.Post(myRunnable);
        }

        #endregion


    }
}
