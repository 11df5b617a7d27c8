// The rewards server stand-in's web methods: each does its work on the store, under one lock.
namespace NordalorServer
{
    public class NordalorService : INordalorMBService, INordalorNewService
    {
        readonly Store store;
        public NordalorService(Store store) { this.store = store; }

        T Locked<T>(Func<T> work) { lock (store) return work(); }
        Member Find(long id, string type = null) => store.Members.FirstOrDefault(m => m.Id == id && (type == null || m.Type == type));
        Member ByMobile(string mobile, string type) => store.Members.FirstOrDefault(m => m.Mobile1 == mobile && m.Type == type);

        public string[] GetStateList() => Locked(() => store.States.Select(s => s.Name).ToArray());
        public long GetStateId(string StateName) => Locked(() => store.States.FirstOrDefault(s => s.Name == StateName)?.Id ?? 0);
        public string[] GetDistrictList(long StateId) => Locked(() => store.Districts.Where(d => d.StateId == StateId).Select(d => d.Name).ToArray());
        public string[] LoadDistrictList() => Locked(() => store.Districts.Select(d => d.Name).ToArray());
        public long GetDistrictId(string DistrictName) => Locked(() => store.Districts.FirstOrDefault(d => d.Name == DistrictName)?.Id ?? 0);

        public bool UpdateForgotPassword(long MobileNo, string Password) => Locked(() =>
        {
            var member = store.Members.FirstOrDefault(m => m.Mobile1 == MobileNo.ToString());
            if (member != null) member.Password = Password;
            return member != null;
        });

        public string[] CustomerLoginPassword(long MobileNo, string Password, long StateId, long DistrictId) => Locked(() =>
        {
            var member = store.Members.FirstOrDefault(m => m.Mobile1 == MobileNo.ToString() && !string.IsNullOrEmpty(m.Password) && m.Password == Password);
            return member == null ? new[] { "0", "" } : new[] { member.Id.ToString(), member.Type };
        });

        public decimal[] LoadDealer_ElectricianPoints(long DealerId) => GetDealerElectricianPoints(DealerId);
        public decimal[] GetDealerElectricianPoints(long DealerId) => Locked(() => Find(DealerId, "Dealer") is Member m ? new[] { m.DP, m.EP } : new[] { 0m, 0m });
        public decimal LoadElectricianPoints(long ElectricianId) => GetElectricianPoints(ElectricianId);
        public decimal GetElectricianPoints(long ElectricianId) => Locked(() => Find(ElectricianId, "Electrician")?.EP ?? 0);
        public decimal GetDealerPointsPoints(long DealerId) => GetDealerElectricianPoints(DealerId)[0];
        public decimal GetDealersEP(long DealerId) => GetDealerElectricianPoints(DealerId)[1];

        public DealerRoles[] LoadDealerRoles(long DealerId) => Locked(() =>
            Find(DealerId, "Dealer")?.Roles is DealerRoles roles ? new[] { roles } : new DealerRoles[0]);

        T[] Profile<T>(long id, string type) where T : RepresentiveProfile, new() => Locked(() =>
            Find(id, type) is Member m ? new[] { Fill(new T(), m) } : new T[0]);

        static T Fill<T>(T p, Member m) where T : RepresentiveProfile
        {
            p.Fullname = m.Fullname; p.Mobile1 = m.Mobile1; p.Mobile2 = m.Mobile2; p.Address = m.Address;
            p.City = m.City; p.Pincode = m.Pincode; p.Aadhar = m.Aadhar; p.DistrictId = m.DistrictId;
            if (p is DealerProfile d) { d.CompanyNm = m.CompanyNm; d.GST = m.GST; }
            return p;
        }

        public DealerProfile[] LoadDealerProfile(long DealerId) => Profile<DealerProfile>(DealerId, "Dealer");
        public RepresentiveProfile[] LoadRepProfile(long RepId) => Profile<RepresentiveProfile>(RepId, "Representative");
        public ElectricianProfile[] LoadElectricianProfile(long ElectricianId) => Profile<ElectricianProfile>(ElectricianId, "Electrician");

        public long UpdateMembersProfile(long MemberId, string CompanyNm, string Fullname, string Mobile2, string Aadhar, string Address, string City, string GST, string Pincode, string Transport, string DistrictId, string MemberType) => Locked(() =>
        {
            var m = Find(MemberId, MemberType);
            if (m == null) return 0L;
            m.Fullname = Fullname; m.Mobile2 = Mobile2; m.Aadhar = Aadhar; m.Address = Address; m.City = City; m.Pincode = Pincode;
            if (m.Type == "Dealer") { m.CompanyNm = CompanyNm; m.GST = GST; }
            // The form sends empty strings for what it does not supply: those stay as they are.
            if (!string.IsNullOrEmpty(Transport)) m.Transport = Transport;
            if (long.TryParse(DistrictId, out var district)) m.DistrictId = district;
            return m.Id;
        });

        public string CheckMobileNumberValidation(string MobileNo) => Locked(() => store.Members.Any(m => m.Mobile1 == MobileNo) ? "Yes" : "No");

        long Add(Member m) => Locked(() =>
        {
            if (string.IsNullOrWhiteSpace(m.Fullname) || string.IsNullOrWhiteSpace(m.Mobile1) || store.Members.Any(x => x.Mobile1 == m.Mobile1)) return 0L;
            m.Id = store.Members.Max(x => x.Id) + 1;
            store.Members.Add(m);
            return m.Id;
        });

        public long SaveDealer(long DistrictId, string CompanyNm, string Fullname, string Mobile1, string Mobile2, string Aadhar, string Address, string City, string GST, string Transport, string Pincode, string CustType, long CustId) =>
            Add(new Member { Type = "Dealer", DistrictId = DistrictId, CompanyNm = CompanyNm, Fullname = Fullname, Mobile1 = Mobile1, Mobile2 = Mobile2, Aadhar = Aadhar,
                Address = Address, City = City, GST = GST, Transport = Transport, Pincode = Pincode, DealerId = CustType == "Dealer" ? CustId : 0 });

        public long SaveElectrician(long DistrictId, string CompanyNm, string Fullname, string Mobile1, string Mobile2, string Aadhar, string Address, string City, string Pincode, long RefDealerId, string CustType, long CustId) =>
            Add(new Member { Type = "Electrician", DistrictId = DistrictId, CompanyNm = CompanyNm, Fullname = Fullname, Mobile1 = Mobile1, Mobile2 = Mobile2, Aadhar = Aadhar,
                Address = Address, City = City, Pincode = Pincode, DealerId = CustType == "Dealer" ? CustId : RefDealerId });

        static Dealers AsDealer(Member m) => new Dealers { Dealr_id = m.Id, DealerName = m.Fullname, DistrictId = m.DistrictId };

        public Dealers[] GetAutoCompleteDealerData(string MobileNo) => Locked(() => store.Members.Where(m => m.Type == "Dealer" && m.Mobile1 == MobileNo).Select(AsDealer).ToArray());
        public Dealers[] LoadSubDealer(string MobileNo, long DealerId) => Locked(() => store.Members.Where(m => m.Type == "Dealer" && m.Mobile1 == MobileNo && m.Id != DealerId).Select(AsDealer).ToArray());
        public Electrician[] GetElectricainDetails(string MobileNo) => Locked(() => store.Members.Where(m => m.Type == "Electrician" && m.Mobile1 == MobileNo)
            .Select(m => new Electrician { Elect_id = m.Id, ElectName = m.Fullname, DistrictId = m.DistrictId }).ToArray());

        public APPFunctions[] LoadAppFunctions() => Locked(() => new[] { store.AppFunctions });

        string LastTransaction(long dealerId, string toType) => Locked(() =>
        {
            var t = store.Transfers.Where(x => x.FromId == dealerId && Find(x.ToId)?.Type == toType).OrderBy(x => x.Date).LastOrDefault();
            return t == null ? "No Transactions" : $"DP {t.DP}, EP {t.EP} to {Find(t.ToId).Fullname} on {t.Date:dd-MM-yyyy}";
        });

        public string DealerToDealerLastTransactionDetails(long DealerId) => LastTransaction(DealerId, "Dealer");
        public string DealerToElectricianLastTransactionDetails(long DealerId) => LastTransaction(DealerId, "Electrician");

        string Move(long fromId, long toId, string toType, decimal dp, decimal ep) => Locked(() =>
        {
            Member from = Find(fromId, "Dealer"), to = Find(toId, toType);
            if (from == null || to == null || from == to || dp < 0 || ep < 0 || dp + ep == 0 || dp > from.DP || ep > from.EP) return "No";
            from.DP -= dp; from.EP -= ep; to.DP += dp; to.EP += ep;
            store.Transfers.Add(new Transfer { FromId = fromId, ToId = toId, DP = dp, EP = ep, Date = DateTime.Now });
            return "Yes";
        });

        public string ShareDealerPoints(long SubDealerId, long DealerId, decimal ActDP, decimal ActEP, decimal TransferDP, decimal TransferEP, long DistrictId, string MobileNo) =>
            Move(DealerId, SubDealerId, "Dealer", TransferDP, TransferEP);
        public string ShareElectricainPoints(long ElectricianId, long DealerId, decimal ActEP, decimal TransferEP, string MobileNo, long DistrictId) =>
            Move(DealerId, ElectricianId, "Electrician", 0, TransferEP);

        public DealerGiftScheme[] LoadDealerGiftScheme() => Locked(() => store.Schemes.Where(s => s.For == "Dealer")
            .Select(s => new DealerGiftScheme { SchemeId = s.SchemeId, Gift = s.Gift, GiftPoints = s.GiftPoints }).ToArray());
        public ElectricianGiftScheme[] LoadElectricianGiftScheme() => Locked(() => store.Schemes.Where(s => s.For == "Electrician")
            .Select(s => new ElectricianGiftScheme { SchemeId = s.SchemeId, Gift = s.Gift, GiftPoints = s.GiftPoints }).ToArray());

        T[] Gallery<T>(long memberId, Action<T, long> setId) where T : GiftGallery, new() => Locked(() => store.Redemptions.Where(r => r.MemberId == memberId).Select(r =>
        {
            var g = new T { GiftName = r.GiftName, RedeemPoints = r.RedeemPoints, Redeem_Dt = r.Redeem_Dt, ReceivedStatus = r.ReceivedStatus, DespacthDeatils = r.DespacthDeatils, Received_Date = r.Received_Date };
            setId(g, r.RedeemId);
            return g;
        }).ToArray());

        public DealerGiftGallery[] LoadDealersGiftGallery(long DealerId) => Gallery<DealerGiftGallery>(DealerId, (g, id) => g.Dealer_Redeem_Id = id);
        public ElectricianGiftGallery[] LoadElectricianGiftGallery(long ElectricianId) => Gallery<ElectricianGiftGallery>(ElectricianId, (g, id) => g.Electrician_Redeem_Id = id);
    }
}
