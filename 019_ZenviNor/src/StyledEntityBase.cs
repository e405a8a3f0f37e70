/// <summary>
/// Base for entities that keep a style, a style reference and fill information. The constructor
/// passes the raster to the base class and takes the style from the layout's tab stops. It stores
/// the reference before deriving the fill from it, because SetFillInfo reads through
/// GetStyleReference. A null reference therefore throws.
/// </summary>
internal abstract class StyledEntityBase : EntityHolder
{
    private ColorTableFilterBase entityStyle;
    private ColorTableFilterBase.ColorTableFilterResult styleReference;
    private ColorOutput fillInfo;

    protected StyledEntityBase(PixelRaster raster, TextLayout3 layout, ColorTableFilterBase.ColorTableFilterResult reference) : base(raster)
    {
        SetEntityStyle(layout.GetTabStops());
        SetStyleReference(reference);
        SetFillInfo(GetStyleReference().GetColorOutput());
    }

    protected ColorTableFilterBase GetEntityStyle() => entityStyle;

    protected void SetEntityStyle(ColorTableFilterBase style) => entityStyle = style;

    protected ColorTableFilterBase.ColorTableFilterResult GetStyleReference() => styleReference;

    protected void SetStyleReference(ColorTableFilterBase.ColorTableFilterResult reference) => styleReference = reference;

    protected ColorOutput GetFillInfo() => fillInfo;

    protected void SetFillInfo(ColorOutput info) => fillInfo = info;
}
