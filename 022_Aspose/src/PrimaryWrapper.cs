/// <summary>
/// Adds no members and passes the GlyphTable straight to the ColorSettingsBase constructor.
/// </summary>
internal sealed class PrimaryWrapper : ColorSettingsBase
{
    public PrimaryWrapper(GlyphTable stream)
        : base(stream)
    {
    }
}
