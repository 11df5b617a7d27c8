/*
 * Adds dealers and electricians and moves points between members through the menu screens. These
 * tests change the shared server store, which keeps its data for the whole run. NewMobile
 * therefore makes unused mobile numbers, and the transfer tests read the current balance from the
 * screen instead of relying on seeded values. Additions are confirmed by looking the new mobile up
 * on a transfer screen, which shows the member's name.
 */
using System;
using Xunit;

namespace Nordalor.Tests
{
    /// <summary>Adding dealers and electricians, and sharing points, from the menus.</summary>
    public class MemberTests : AppTest
    {
        /// <summary>
        /// "98" plus eight zero-padded digits: Ticks/1000 counts 100-microsecond steps, taken mod
        /// 10^8. For example, 1234567 gives "9801234567"; calls less than 100 microseconds apart
        /// give the same number.
        /// </summary>
        static string NewMobile() => "98" + (DateTime.Now.Ticks / 1000 % 100000000).ToString("D8");

        /// <summary>
        /// Takes the text after the first colon in the quoted value. For a row such as `X TextView
        /// "Label: 250"`, the split gives `  X TextView `, `Label`, ` 250`, `` and part [2] parses
        /// to 250, since leading spaces are allowed.
        /// </summary>
        static decimal Points(string screen, string idName) => decimal.Parse(Line(screen, idName).Split(':', '"')[2]);

        [Fact]
        public void DealerAddsADealerWithAFreeMobile()
        {
            OpenMenu("9000000001", "ravi123");
            // 9000000002 is an existing member's mobile, so adding with it must be refused.
            var screen = Run("click AddDealer", "type etmobileno1 9000000002", "click AddDealerBtn", "type etFullNm Naveen Stores");
            Assert.Contains("dialog: Warning!: Mobile Number already Existed [Ok]", screen);
            // After the warning is dismissed, the add button stays disabled until a new mobile is
            // typed.
            Assert.Contains("AddDealerBtn Button \"Add Dealer\" disabled", Run("dialog Ok"));
            string mobile = NewMobile();
            screen = Run("type etmobileno1 " + mobile, "type etFullNm Naveen Stores", "type etcompnyNm Naveen Electricals", "click AddDealerBtn");
            Assert.Contains("dialog: Success: Dealer Added Successfully [Ok]", screen);
            Assert.StartsWith("MainMenuActivity", Run("dialog Ok"));
            // Typing the new mobile on the dealer-points transfer screen looks it up, which proves
            // the dealer was stored with the name given.
            screen = Run("click TransferDP", "type SubdealerMobile " + mobile, "type TransferDP 1");
            Assert.Contains("SubdealerName TextView \"Naveen Stores\"", screen);
        }

        [Fact]
        public void DealerAddsAnElectricianOfHisOwn()
        {
            OpenMenu("9000000001", "ravi123");
            // Clicking with an empty form shows that a dealer's form hides the reference dealer
            // field, because the electrician becomes the dealer's own.
            var screen = Run("click AddElect", "click AddElectricianBtn");
            Assert.Contains("rfDelLayout TextInputLayout invisible", screen);
            string mobile = NewMobile();
            screen = Run("type etmobileno1 " + mobile, "type etFullNm Ramesh Babu", "click AddElectricianBtn");
            Assert.Contains("dialog: Success: Electrician Added Successfully [Ok]", screen);
            // The new electrician is found on the electrician-points transfer screen.
            screen = Run("dialog Ok", "click TransferEP", "type ElectricianMobile " + mobile, "type TransferElectEP 1");
            Assert.Contains("ElectricianName TextView \"Ramesh Babu\"", screen);
        }

        [Fact]
        public void RepAddsAnElectricianWithAReferenceDealer()
        {
            OpenMenu("9200000001", "prakash1");
            // A mobile that belongs to no dealer gives a toast and leaves the reference name as
            // N/A.
            var screen = Run("click AddElectrCardView", "type etrefdealrmobile 9999999999", "type etFullNm Sunil Jain");
            Assert.Contains("toast: Dealer Not Found", screen);
            Assert.Contains("tvrefDealerNm TextView \"Ref Dealer Name:N/A\"", screen);
            // A known dealer's mobile fills in his name, and the form then adds the electrician.
            screen = Run("type etrefdealrmobile 9000000001", "type etmobileno1 " + NewMobile(), "type etaddress 1 Lake Road");
            Assert.Contains("tvrefDealerNm TextView \"Ref Dealer Name: Ravi Kumar\"", screen);
            Assert.Contains("dialog: Success: Electrician Added Successfully [Ok]", Run("click AddElectricianBtn"));
        }

        [Fact]
        public void DealerSharesDealerPointsWithASubDealer()
        {
            OpenMenu("9000000001", "ravi123");
            var screen = Run("click TransferDP");
            // Earlier runs may have moved points, so the balance is read from the screen and later
            // checks are relative to it.
            decimal held = Points(screen, "CurrDPValue");
            Assert.Contains("LastTransaction TextView \"Last Transaction: DP ", screen);
            // With an unknown recipient, Transfer stays disabled even though an amount is typed.
            screen = Run("type SubdealerMobile 9999999990", "type TransferDP 5");
            Assert.Contains("toast: Dealer Not Found", screen);
            Assert.Contains("cmdShareDealer Button \"Transfer\" disabled", screen);
            // One point more than the balance is refused by a toast, and Transfer stays disabled.
            screen = Run("type SubdealerMobile 9000000002", "type TransferDP " + (held + 1));
            Assert.Contains("SubdealerName TextView \"Suresh Rao\"", screen);
            Assert.Contains("toast: Transfer DP shouldn't greater than Dealer Points", screen);
            Assert.Contains("cmdShareDealer Button \"Transfer\" disabled", screen);
            // A large electrician-points amount also keeps Transfer disabled, though the dealer
            // points are within the balance.
            screen = Run("type TransferEPValue 999999", "type TransferDP 10");
            Assert.Contains("cmdShareDealer Button \"Transfer\" disabled", screen);
            // The EP field is cleared first; an amount of just "." reaches the transfer and gets
            // the problem toast instead of a success.
            screen = Run("type TransferEPValue ", "type TransferDP 10", "type TransferDP .", "click cmdShareDealer");
            Assert.Contains("toast: Points Transfer Problem, Please contact Admin..", screen);
            screen = Run("type TransferDP 10", "click cmdShareDealer");
            Assert.Contains("dialog: Success: Points Transfered Successfully [Ok]", screen);
            screen = Run("dialog Ok");
            // The menu shows the balance less 10. Decimal formatting keeps the scale of the parsed
            // value, so 250 becomes "240".
            Assert.Contains("tv_DealerPoints TextView \"" + (held - 10) + "\"", screen);
            // Reopening the screen shows the last transfer with both amounts and the recipient's
            // name.
            Assert.Contains("Last Transaction: DP 10, EP 0 to Suresh Rao", Run("click TransferDP"));
        }

        [Fact]
        public void DealerSharesElectricianPointsWithAnElectrician()
        {
            OpenMenu("9000000001", "ravi123");
            var screen = Run("click TransferEP");
            decimal held = Points(screen, "CurrElectEPValue");
            // An unknown electrician mobile is refused by a toast.
            screen = Run("type ElectricianMobile 9100000009", "type TransferElectEP 5");
            Assert.Contains("toast: Electrician Not Found", screen);
            screen = Run("type ElectricianMobile 9100000002", "type TransferElectEP " + (held + 1));
            Assert.Contains("ElectricianName TextView \"Vijay Naik\"", screen);
            Assert.Contains("toast: Transfer EP shouldn't greater than Electrician Points", screen);
            // A lone "." amount gives the problem toast, as on the dealer-points screen.
            Assert.Contains("toast: Points Transfer Problem, Please contact Admin..", Run("type TransferElectEP 5", "type TransferElectEP .", "click cmdShareElect"));
            screen = Run("type TransferElectEP 5", "click cmdShareElect");
            Assert.Contains("dialog: Success: Points Transfered Successfully [Ok]", screen);
            screen = Run("dialog Ok");
            // The menu balance drops by exactly the 5 points sent.
            Assert.Contains("tv_ElectPoints TextView \"" + (held - 5) + "\"", screen);
            Assert.Contains("Last Transaction: DP 0, EP 5 to Vijay Naik", Run("click TransferEP"));
        }
    }
}
