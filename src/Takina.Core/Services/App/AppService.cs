namespace Takina.Core.Services.App;

/// <summary>
/// Default images shipped with the site under wwwroot/img.
/// </summary>
public class AppService : IAppService
{
    public string GetDefaultThumbnailUrl()
    {
        return "/img/default-thumbnail.png";
    }

    public string GetDefaultCoverUrl()
    {
        return "/img/default-cover.png";
    }
}
