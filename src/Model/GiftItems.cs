using System;

namespace Nordalor.Model
{
    /// <summary>A gift of a catalogue, as the gift list shows it.</summary>
    public class GiftItems
    {
        public long SchemeID { get; set; }
        public string GiftName { get; set; }
        public decimal GiftPoints { get; set; }
    }

    public class DealerGiftItems : GiftItems { }

    public class ElectricianGiftItems : GiftItems { }

    /// <summary>A redeemed gift and its despatch, as the gift gallery shows it.</summary>
    public class GiftDespatchItems
    {
        public long RedeemId { get; set; }
        public string GiftName { get; set; }
        public int RedemmPoints { get; set; }
        public DateTime RedeemDate { get; set; }
        public string ReceivedStauts { get; set; }
        public string DespatchDetails { get; set; }
        public string ReceivedDate { get; set; }
    }

    public class DealerGiftDespatchItems : GiftDespatchItems { }

    public class ElectricianGiftDespatchItems : GiftDespatchItems { }
}
