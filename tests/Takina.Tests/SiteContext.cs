using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Takina.Tests;

/// <summary>
/// Renders the site's components on the services Program registers, the site's own
/// appsettings.json and the blog files in Files; HeadOutlet renders the browser title.
/// </summary>
public class SiteContext : BunitContext
{
    public SiteContext()
    {
        Files.AddTo(Services);
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build());
        JSInterop.SetupVoid("Prism.highlightAll");
        JSInterop.Setup<string>("Blazor._internal.PageTitle.getAndRemoveExistingTitle").SetResult("");
        Head = Render<HeadOutlet>();
    }

    public SiteFiles Files { get; } = new();

    public IRenderedComponent<HeadOutlet> Head { get; }
}
