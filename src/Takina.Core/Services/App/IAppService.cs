namespace Takina.Core.Services.App;

public interface IAppService
{
    /// <summary>
    /// Image shown for a post whose thumbnail type is Default.
    /// </summary>
    string GetDefaultThumbnailUrl();

    /// <summary>
    /// Image shown for a post whose cover type is Default.
    /// </summary>
    string GetDefaultCoverUrl();
}
