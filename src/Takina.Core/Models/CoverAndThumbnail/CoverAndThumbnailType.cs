namespace Takina.Core.Models.CoverAndThumbnail;

public enum CoverAndThumbnailType
{
    /// <summary>
    /// None is the zero value, so a Type left unset hides the image.
    /// </summary>
    None,
    Default,
    Custom
}
