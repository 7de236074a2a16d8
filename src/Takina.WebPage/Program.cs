using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Takina.Core.Services.App;
using Takina.Infrastructure.WebAssembly;

namespace Takina.WebPage
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");

            // The blog's files are read relative to the site's own address.
            builder.Services.AddScoped(_ => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
            // SiteFiles.AddTo in the tests repeats these registrations, so a service added here
            // and not there is missing from every rendered test.
            builder.Services.AddSingleton<IAppService, AppService>();
            InfrastructureWebAssemblyModule.ConfigureServices(builder.Services);

            await builder.Build().RunAsync();
        }
    }
}
