using Microsoft.Extensions.Configuration;

namespace Takina.Core.Extensions;

public static class ConfigurationExtensions
{
    /// <summary>
    /// The site title, set as BrowserTitle in appsettings.json.
    /// </summary>
    public static string GetBrowserTitle(this IConfiguration configuration)
    {
        return configuration["BrowserTitle"];
    }
}
