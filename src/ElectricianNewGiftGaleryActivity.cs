/*
 * Lists the electrician's redeemed gifts with despatch and receipt details. OnCreate reads the
 * customer id, finds the ListView and starts the load without awaiting it. LoadGifts calls the
 * service on a worker thread, maps each record into an ElectricianGiftDespatchItems and sorts
 * newest redemption first. LoadGiftItemstoListview then posts the adapter assignment to the main
 * looper, so the ListView is only touched on the UI thread.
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
    [Activity(Label = "ElectricianNewGiftGaleryActivity")]
    public class ElectricianNewGiftGaleryActivity : Activity
    {
        Nordalor.NordalorNewMBServices.NordalorNewWebServices myserves = new Nordalor.NordalorNewMBServices.NordalorNewWebServices();
        ListView lstViewData;
        /// <summary>
        /// Parsed from CustId; a null value becomes 0 and is passed to the gallery service.
        /// </summary>
        long ElectId;
        List<Nordalor.Model.ElectricianGiftDespatchItems> GiftList;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_electriciangiftgallery);

            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("Mycontacts", FileCreationMode.Private);
            string CustId = prefs.GetString("CustId", null);
            ElectId = Convert.ToInt64(CustId);

            string CustType = prefs.GetString("CustType", null);

            #region Gift List View
            lstViewData = FindViewById<ListView>(Resource.Id.lvElectricnGiftsDespatch);
            // Must follow the FindViewById above, because the posted runnable later sets
            // lstViewData's adapter.
            LoadElectricianGiftList();

            #endregion
        }

        #region Load Electrician Gift List

        /// <summary>
        /// async void wrapper so OnCreate can start the load without awaiting it.
        /// </summary>
        private async void LoadElectricianGiftList()
        {
            await LoadGifts();

        }

        private async Task LoadGifts()
        {
            // Runs entirely on the thread pool; any exception, including one from the service
            // call, is swallowed before the adapter is posted, so the list stays without an
            // adapter.
            await Task.Run(() =>
            {
                try
                {
                    var lst = new List<ElectricianGiftDespatchItems>();
                    GiftList = new List<ElectricianGiftDespatchItems>();

                    var DGiftItems = myserves.LoadElectricianGiftGallery(ElectId).ToList();
                    foreach (var item in DGiftItems)
                    {
                        var objGift = new ElectricianGiftDespatchItems();
                        objGift.RedeemId = item.Electrician_Redeem_Id;
                        objGift.GiftName = item.GiftName;
                        objGift.RedemmPoints = Convert.ToInt32(item.RedeemPoints);
                        objGift.RedeemDate = item.Redeem_Dt;
                        objGift.ReceivedStauts = item.ReceivedStatus;
                        objGift.DespatchDetails = item.DespacthDeatils;
                        objGift.ReceivedDate = item.Received_Date;
                        lst.Add(objGift);
                    }

                    // Newest redemption first: redemptions on days 5, 2 and 4 are listed as 5, 4,
                    // 2.
                    GiftList = lst.OrderByDescending(i => i.RedeemDate).ToList();
                    // Still on the worker thread here, so the ListView update is handed to the
                    // main looper.
                    LoadGiftItemstoListview();
                }
                catch (Exception)
                {

                }




            });
        }

        public void LoadGiftItemstoListview()
        {
            // A Handler bound to the main looper runs the runnable on the UI thread, where
            // changing the ListView's adapter is allowed.
            Android.OS.Handler handler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(() =>
            {
                lstViewData.Adapter = new ElectricianGiftDesptchListViewAdapter(this, GiftList);
            });
            handler.Post(myRunnable);
        }

        #endregion
    }
}
