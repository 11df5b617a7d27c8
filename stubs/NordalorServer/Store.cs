// The rewards server stand-in's in-memory store, loaded at start from seed.json.
using System.Text.Json;

namespace NordalorServer
{
    public class State { public long Id; public string Name; }
    public class District { public long Id; public long StateId; public string Name; }
    public class GiftScheme { public long SchemeId; public string For; public string Gift; public decimal GiftPoints; }
    public class Transfer { public long FromId; public long ToId; public decimal DP; public decimal EP; public DateTime Date; }

    public class Member
    {
        public long Id; public string Type; public string Password; public string Fullname; public string CompanyNm;
        public string Mobile1; public string Mobile2; public string Address; public string City; public string Pincode;
        public string Aadhar; public string GST; public string Transport; public long DistrictId;
        public decimal DP; public decimal EP; public long DealerId; public DealerRoles Roles;
    }

    public class Redemption
    {
        public long RedeemId; public long MemberId; public string GiftName; public decimal RedeemPoints; public DateTime Redeem_Dt;
        public string ReceivedStatus; public string DespacthDeatils; public string Received_Date;
    }

    public class Store
    {
        public List<State> States = new(); public List<District> Districts = new(); public List<Member> Members = new();
        public List<GiftScheme> Schemes = new(); public List<Redemption> Redemptions = new(); public List<Transfer> Transfers = new();
        public APPFunctions AppFunctions = new();

        public static Store Load(string path) =>
            JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
    }
}
