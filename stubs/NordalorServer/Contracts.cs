// The two web services' contracts and data types, as the app's proxies call them.
using System.ServiceModel;
using System.Xml.Serialization;

namespace NordalorServer
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface INordalorMBService
    {
        [OperationContract] string[] GetStateList();
        [OperationContract] long GetStateId(string StateName);
        [OperationContract] string[] GetDistrictList(long StateId);
        [OperationContract] long GetDistrictId(string DistrictName);
        [OperationContract] bool UpdateForgotPassword(long MobileNo, string Password);
        [OperationContract] string[] CustomerLoginPassword(long MobileNo, string Password, long StateId, long DistrictId);
    }

    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface INordalorNewService
    {
        [OperationContract] string[] LoadDistrictList();
        [OperationContract] long GetDistrictId(string DistrictName);
        [OperationContract] decimal[] LoadDealer_ElectricianPoints(long DealerId);
        [OperationContract] decimal[] GetDealerElectricianPoints(long DealerId);
        [OperationContract] decimal LoadElectricianPoints(long ElectricianId);
        [OperationContract] decimal GetElectricianPoints(long ElectricianId);
        [OperationContract] decimal GetDealerPointsPoints(long DealerId);
        [OperationContract] decimal GetDealersEP(long DealerId);
        [OperationContract] DealerRoles[] LoadDealerRoles(long DealerId);
        [OperationContract] DealerProfile[] LoadDealerProfile(long DealerId);
        [OperationContract] RepresentiveProfile[] LoadRepProfile(long RepId);
        [OperationContract] ElectricianProfile[] LoadElectricianProfile(long ElectricianId);
        [OperationContract] long UpdateMembersProfile(long MemberId, string CompanyNm, string Fullname, string Mobile2, string Aadhar, string Address, string City, string GST, string Pincode, string Transport, string DistrictId, string MemberType);
        [OperationContract] string CheckMobileNumberValidation(string MobileNo);
        [OperationContract] long SaveDealer(long DistrictId, string CompanyNm, string Fullname, string Mobile1, string Mobile2, string Aadhar, string Address, string City, string GST, string Transport, string Pincode, string CustType, long CustId);
        [OperationContract] long SaveElectrician(long DistrictId, string CompanyNm, string Fullname, string Mobile1, string Mobile2, string Aadhar, string Address, string City, string Pincode, long RefDealerId, string CustType, long CustId);
        [OperationContract] Dealers[] GetAutoCompleteDealerData(string MobileNo);
        [OperationContract] Dealers[] LoadSubDealer(string MobileNo, long DealerId);
        [OperationContract] Electrician[] GetElectricainDetails(string MobileNo);
        [OperationContract] APPFunctions[] LoadAppFunctions();
        [OperationContract] string DealerToDealerLastTransactionDetails(long DealerId);
        [OperationContract] string DealerToElectricianLastTransactionDetails(long DealerId);
        [OperationContract] string ShareDealerPoints(long SubDealerId, long DealerId, decimal ActDP, decimal ActEP, decimal TransferDP, decimal TransferEP, long DistrictId, string MobileNo);
        [OperationContract] string ShareElectricainPoints(long ElectricianId, long DealerId, decimal ActEP, decimal TransferEP, string MobileNo, long DistrictId);
        [OperationContract] DealerGiftScheme[] LoadDealerGiftScheme();
        [OperationContract] ElectricianGiftScheme[] LoadElectricianGiftScheme();
        [OperationContract] DealerGiftGallery[] LoadDealersGiftGallery(long DealerId);
        [OperationContract] ElectricianGiftGallery[] LoadElectricianGiftGallery(long ElectricianId);
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DealerRoles { public bool CreateDealer { get; set; } public bool CreateElectrician { get; set; } public bool ShareDealerPoints { get; set; } public bool ShareElectPoints { get; set; } }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RepresentiveProfile
    {
        public string Fullname { get; set; } public string Mobile1 { get; set; } public string Mobile2 { get; set; } public string Address { get; set; }
        public string City { get; set; } public string Pincode { get; set; } public string Aadhar { get; set; } public long DistrictId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ElectricianProfile : RepresentiveProfile { }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DealerProfile : RepresentiveProfile { public string CompanyNm { get; set; } public string GST { get; set; } }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class Dealers { public long Dealr_id { get; set; } public string DealerName { get; set; } public long DistrictId { get; set; } }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class Electrician { public long Elect_id { get; set; } public string ElectName { get; set; } public long DistrictId { get; set; } }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class APPFunctions { public bool TransferDP { get; set; } public bool TransferEP { get; set; } }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DealerGiftScheme { public long SchemeId { get; set; } public string Gift { get; set; } public decimal GiftPoints { get; set; } }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ElectricianGiftScheme : DealerGiftScheme { }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class GiftGallery
    {
        public string GiftName { get; set; } public decimal RedeemPoints { get; set; } public DateTime Redeem_Dt { get; set; }
        public string ReceivedStatus { get; set; } public string DespacthDeatils { get; set; } public string Received_Date { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DealerGiftGallery : GiftGallery { public long Dealer_Redeem_Id { get; set; } }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ElectricianGiftGallery : GiftGallery { public long Electrician_Redeem_Id { get; set; } }
}
