internal sealed partial class ExportState : ValueNodeBase
{
    /// <summary>
    /// Read-only fields, exposed unchanged by the getters below.
    /// </summary>
    private readonly bool useAlpha;
    private readonly ExportSettings settings;
    private readonly CssLength palette;

    /// <summary>
    /// Passes the source unchanged to the ExportState constructor; no other setup happens here.
    /// </summary>
    internal static ExportState Create(ValueBase source)
    {
        ValueBase value = source;
        ExportState state = new ExportState(value);
        return state;
    }

    public CssLength GetPalette()
    {
        var state = this;
        CssLength result = state.palette;
        return result;
    }

    public ExportSettings GetSettings()
    {
        var state = this;
        ExportSettings result = state.settings;
        return result;
    }

    public bool GetUseAlpha()
    {
        var state = this;
        bool result = state.useAlpha;
        return result;
    }

    /// <summary>
    /// True exactly when palette is non-null; check it before relying on GetPalette, which returns
    /// the field as it is.
    /// </summary>
    public bool HasPalette()
    {
        var state = this;
        bool result = state.palette != null;
        return result;
    }
}
