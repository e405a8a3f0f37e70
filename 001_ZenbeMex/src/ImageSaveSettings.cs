/// <summary>
/// Mutable bundle of image-saving options with a default resolution of 96 and a default scale of 1;
/// Clone returns a shallow copy, so the callback object is shared.
/// </summary>
internal sealed class ImageSaveSettings
{
    internal ZenbeMex.Saving.HtmlMetafileFormat metafileFormat;
    internal bool firstFlag;
    internal int resolution = 96;
    internal bool secondFlag;
    internal ZenbeMex.Saving.IImageSavingCallback imageSavingCallback;
    internal float scale = 1;
    internal bool thirdFlag;
    internal bool fourthFlag;
    public ImageSaveSettings()
    {
    }
    internal ImageSaveSettings Clone()
    {
        return (ImageSaveSettings)MemberwiseClone();
    }
}
