/// <summary>
/// Extends Element5 with two settable references, an image header of type DataKind and a color map
/// of type SectionState; this class neither creates nor validates them.
/// </summary>
internal sealed class DecodeContext2 : Element5
{
    private DataKind imageHeader;
    private SectionState colorMap;

    public DataKind GetImageHeader()
    {
        return imageHeader;
    }

    public void SetImageHeader(DataKind value)
    {
        imageHeader = value;
    }

    public SectionState GetColorMap()
    {
        return colorMap;
    }

    public void SetColorMap(SectionState value)
    {
        colorMap = value;
    }
}
