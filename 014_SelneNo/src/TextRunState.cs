/// <summary>
/// Holds text, block, color store and layout; attachment defaults to TopRight.
/// </summary>
[TagAttribute]
internal sealed class TextRunState
{
    public TextAttachment Attachment = TextAttachment.TopRight;

    public string Text;

    public BlockHeaderObject Block;

    public SettingsStore Color;

    public DwgLayoutRecord Layout;
}
