/// <summary>
/// Abstract text base on DashStyle2 that forwards source, font style, font and rendering mode to
/// its base and leaves ResolveLabel to subclasses.
/// </summary>
internal abstract class LabelledTextBase : DashStyle2
{
    private bool[] flags;
    private char firstChar;
    private char lastChar;
    private RenderingModeHandler renderingModeHandler;
    private GlyphCache glyphCache;

    internal static int MaxAlpha = 255;

    protected LabelledTextBase(ChannelSource source, System.Drawing.FontStyle fontStyle, FontHandle font, RenderingMode renderingMode)
        : base(source, fontStyle, font, renderingMode)
    {
    }

    internal abstract string ResolveLabel();
}
