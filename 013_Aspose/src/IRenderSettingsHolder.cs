/// <summary>
/// Image source whose transparency is read and set as a markup document.
/// </summary>
internal interface IRenderSettingsHolder : IImageSource
{
    MarkupDocument GetTransparency();
    void SetTransparency(MarkupDocument document);
}
