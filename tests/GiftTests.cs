/*
 * Opens each gift screen from the member's menu and checks its rows. Catalogue and gallery rows
 * are asserted as one multi-line string, so both the content and the order of adjacent rows are
 * checked. The gallery-to-web-page tests check only the URL each web view loads.
 */
using Xunit;

namespace Nordalor.Tests
{
    /// <summary>Gift catalogues, gift galleries and reports, opened from the member's menu.</summary>
    public class GiftTests : AppTest
    {
        /// <summary>
        /// This dealer is seeded with 100 dealer points, which the header shows before the list.
        /// </summary>
        [Fact]
        public void DealerGiftCatalogueListsGiftsByRisingPoints()
        {
            OpenMenu("9000000003", "mahesh12");
            var screen = Run("click SelectGift");
            Assert.Contains("textView2 TextView \"Dealer Points: 100\"", screen);
            // The rows joined by a newline and a four-space indent only match if they are adjacent
            // and in this order (500, 2500, 15000).
            Assert.Contains("| Wall Clock | 500\n    | Mixer Grinder | 2500\n    | LED TV 32 inch | 15000\n", screen);
        }

        [Fact]
        public void ElectricianGiftCatalogueListsGiftsByRisingPoints()
        {
            OpenMenu("9100000001", "anil1234");
            var screen = Run("click ElectSelectGift");
            Assert.Contains("textView3 TextView \"Electrician Points: 800\"", screen);
            Assert.Contains("| Tool Kit | 300\n    | Wrist Watch | 1200\n    | Smart Phone | 6000\n", screen);
        }

        [Fact]
        public void DealerGiftGalleryListsRedemptionsNewestFirst()
        {
            OpenMenu("9000000001", "ravi123");
            var screen = Run("click DelGiftGalery");
            // A gallery row holds gift, points, redeem date, status, despatch details and received
            // date; a blank received date leaves a trailing "| ".
            Assert.Contains("| Mixer Grinder | 2500 | 02-09-2026 | Despatched | BlueDart 88231 | \n    | Wall Clock | 500 | 10-05-2026 | Received | DTDC 55123 | 20-05-2026\n", screen);
        }

        [Fact]
        public void ElectricianGiftGalleriesNewAndOld()
        {
            OpenMenu("9100000001", "anil1234");
            var screen = Run("click ElectGiftGalery");
            // A pending redemption has empty despatch details and no received date, so two cells
            // are blank.
            Assert.Contains("| Wrist Watch | 1200 | 01-11-2026 | Pending |  | \n    | Tool Kit | 300 | 15-03-2026 | Received | By hand via dealer | 20-03-2026\n", screen);
            screen = Run("back", "click ElectOldGiftGalery");
            // "back" returns to the menu first; the old gallery is a web page whose URL carries
            // this member's id, 4.
            Assert.Contains("webElectGiftGallery WebView https://rewards.example/app/ElctGiftGallery.aspx?custmerid=4", screen);
        }

        [Fact]
        public void ReportsOpenForTheMember()
        {
            OpenMenu("9000000001", "ravi123");
            // Both report tiles are opened by the same dealer, and the electrician report URL
            // carries no Type parameter.
            Assert.Contains("webDelReport WebView https://rewards.example/app/DelReport.aspx?custmerid=1&Type=Dealer", Run("click DealerReport"));
            Assert.Contains("webElctReport WebView https://rewards.example/app/ElectReport.aspx?custmerid=1", Run("back", "click ElectReport"));
        }
    }
}
