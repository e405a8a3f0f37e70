/// <summary>
/// Holds a fill strategy and an alignment that Load reads from a style map. The scale option is
/// read as a double defaulting to 0 and narrowed to float for FillStrategy.Create; before Load
/// runs, the getters return the fields' defaults.
/// </summary>
internal sealed class PageSizeInfo
{
    private FillStrategy mScaleInfo;
    private ShapeAlignment mMetaInfo;

    public PageSizeInfo()
    {
    }

    public void Load(ItemMap<string> style)
    {
        double value = ValueReader.GetDoubleOptionDefault(style, StringTable2.Lookup(-2076873430), 0d);
        this.mScaleInfo = FillStrategy.Create((float)value);
        this.mMetaInfo = ShapeAlignment.FromAttributes(style);
    }

    public FillStrategy GetScaleInfo()
    {
        return mScaleInfo;
    }

    public ShapeAlignment GetMetaInfo()
    {
        return mMetaInfo;
    }
}
