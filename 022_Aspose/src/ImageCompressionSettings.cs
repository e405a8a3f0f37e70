/// <summary>
/// An option container that starts with option value 0 and stores the values of a new header
/// paragraph properties object under a named key.
/// </summary>
internal sealed class ImageCompressionSettings : OptionsContainer
{
    public ImageCompressionSettings(bool flag)
    {
        this.SetOption(0);
        this.Header = new TextParagraphProperties(flag);
        this.SetValue(StringTable.DecodeString(2109502383), this.Header.GetValues());
    }

    public TextParagraphProperties Header { get; private set; }

    public void SetOption(int value)
    {
        this.SetValue(StringTable.DecodeString(2109640567), value);
    }
}
