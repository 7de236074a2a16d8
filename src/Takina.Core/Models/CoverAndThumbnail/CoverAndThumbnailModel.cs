namespace Takina.Core.Models.CoverAndThumbnail;

/// <summary>
/// A post's cover or thumbnail; ImageUrl names a Custom image in the post's own folder.
/// </summary>
public class CoverAndThumbnailModel
{
    public CoverAndThumbnailType Type { get; set; }

    public string ImageUrl { get; set; }

    public static CoverAndThumbnailModel GetDefault()
    {
        return new CoverAndThumbnailModel() { Type = CoverAndThumbnailType.Default };
    }
}
