/*
 * Binds lists of gift model objects to ListView rows. The abstract generic base keeps the activity
 * and the caller's list, and answers the indexer, Count and row ids from that list. The two
 * generic row adapters each inflate their own row layout, or take the recycled row, and write one
 * item's fields into its text views. The dealer and electrician classes add nothing but a fixed
 * item type, so the same row code serves both kinds of member.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Nordalor.Model;

namespace Nordalor
{
    /// <summary>A list of items, each shown through a row layout.</summary>
    public abstract class ListViewAdapter<T> : BaseAdapter<T>
    {
        protected readonly Activity context;
        /// <summary>
        /// This is the caller's list object itself, not a copy, so later changes to it show in
        /// Count and the indexer.
        /// </summary>
        protected readonly List<T> items;

        protected ListViewAdapter(Activity context, List<T> items)
        {
            this.context = context;
            this.items = items;
        }

        public override T this[int position] => items[position];
        public override int Count => items.Count;
        /// <summary>
        /// The id is the row position, so an item's id changes when items before it are added or
        /// removed.
        /// </summary>
        public override long GetItemId(int position) => position;
    }

    /// <summary>Rows of a gift catalogue: gift and points.</summary>
    public class GiftListViewAdapter<T> : ListViewAdapter<T> where T : GiftItems
    {
        public GiftListViewAdapter(Activity context, List<T> items) : base(context, items) { }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            // A recycled row is refilled, and both text views are overwritten every time, so
            // nothing of the row's previous item stays visible.
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.GiftListRow, null);
            view.FindViewById<TextView>(Resource.Id.tvGiftName).Text = item.GiftName;
            // A decimal keeps its scale and follows the current culture, so 150.00m shows as
            // "150.00" and 150m as "150".
            view.FindViewById<TextView>(Resource.Id.tvGiftPoints).Text = item.GiftPoints.ToString();
            return view;
        }
    }

    public class DealerGiftListViewAdapter : GiftListViewAdapter<DealerGiftItems>
    {
        public DealerGiftListViewAdapter(Activity context, List<DealerGiftItems> items) : base(context, items) { }
    }

    public class ElectricianGiftListViewAdapter : GiftListViewAdapter<ElectricianGiftItems>
    {
        public ElectricianGiftListViewAdapter(Activity context, List<ElectricianGiftItems> items) : base(context, items) { }
    }

    /// <summary>Rows of a gift gallery: gift, points, redeem date, status, despatch details and received date.</summary>
    public class GiftDesptchListViewAdapter<T> : ListViewAdapter<T> where T : GiftDespatchItems
    {
        public GiftDesptchListViewAdapter(Activity context, List<T> items) : base(context, items) { }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.GiftDespatchRow, null);
            view.FindViewById<TextView>(Resource.Id.tvGiftName).Text = item.GiftName;
            view.FindViewById<TextView>(Resource.Id.tvRedeemPoints).Text = item.RedemmPoints.ToString();
            // Shows the day, month and four-digit year, zero-padded and joined by hyphens;
            // ReceivedDate below is already text and is shown as given.
            view.FindViewById<TextView>(Resource.Id.tvRedeemDate).Text = item.RedeemDate.ToString("dd-MM-yyyy");
            view.FindViewById<TextView>(Resource.Id.tvReceivedStatus).Text = item.ReceivedStauts;
            view.FindViewById<TextView>(Resource.Id.tvDespatchDetails).Text = item.DespatchDetails;
            view.FindViewById<TextView>(Resource.Id.tvReceivedDate).Text = item.ReceivedDate;
            return view;
        }
    }

    public class DealerGiftDesptchListViewAdapter : GiftDesptchListViewAdapter<DealerGiftDespatchItems>
    {
        public DealerGiftDesptchListViewAdapter(Activity context, List<DealerGiftDespatchItems> items) : base(context, items) { }
    }

    public class ElectricianGiftDesptchListViewAdapter : GiftDesptchListViewAdapter<ElectricianGiftDespatchItems>
    {
        public ElectricianGiftDesptchListViewAdapter(Activity context, List<ElectricianGiftDespatchItems> items) : base(context, items) { }
    }
}
