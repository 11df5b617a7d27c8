// Rewards server stand-in: serves /NordalorNewMBService.asmx and /NordalorMBService.asmx (namespace
// http://tempuri.org/) with SoapCore in XmlSerializer mode, working on the store seeded from seed.json.
using NordalorServer;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(Environment.GetEnvironmentVariable("NORDALOR_URL") ?? "http://localhost:5080");
builder.Services.AddSoapCore();
var service = new NordalorService(Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")));
builder.Services.AddSingleton<INordalorNewService>(service);
builder.Services.AddSingleton<INordalorMBService>(service);

var app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<INordalorNewService>("/NordalorNewMBService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
((IApplicationBuilder)app).UseSoapEndpoint<INordalorMBService>("/NordalorMBService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.MapGet("/", () => "Nordalor rewards server stand-in");
app.Run();
