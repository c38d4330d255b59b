// Stands in for the vendor's update web service (AutoUpdate.asmx) that the program's
// AutoUpdateClient calls: IsUpdateAvailable(version) is true when version < LatestVersion
// (appsettings.json, or --LatestVersion=N / env LatestVersion=N).
using System;
using System.ServiceModel;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SoapCore;

WebApplicationOptions options = new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory };
WebApplicationBuilder builder = WebApplication.CreateBuilder(options);
builder.Services.AddSoapCore();
builder.Services.AddSingleton<AutoUpdate>();
WebApplication app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<AutoUpdate>("/AutoUpdate.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.Run();

[ServiceContract(Namespace = "http://www.quabevia.example/")]
public class AutoUpdate
{
	int latestVersion;

	public AutoUpdate(IConfiguration configuration)
	{
		latestVersion = configuration.GetValue<int>("LatestVersion");
	}

	[OperationContract(Action = "http://www.quabevia.example/IsUpdateAvailable")]
	public bool IsUpdateAvailable(int version)
	{
		return version < latestVersion;
	}
}
