/// <summary>
/// Builds image header settings from a sorted attribute list. The ImageHeaderReadingLength value
/// (default 0.0) is narrowed to float for the stroke renderer, and both getters return null until
/// ReadAttributes runs.
/// </summary>
internal sealed class DocumentSettings2
{
    private StrokeRenderer mDimension;
    private ThemeAlignmentPlacer mFill;

    public DocumentSettings2()
    {
    }

    public void ReadAttributes(SortedStringList<string> attributes)
    {
        double headerReadingLength = OptionReader.GetDouble(attributes, "ImageHeaderReadingLength", 0.0);
        mDimension = StrokeRenderer.CreateForWidth((float)headerReadingLength);
        mFill = ThemeAlignmentPlacer.FromSettings(attributes);
    }

    public StrokeRenderer GetDimension()
    {
        return mDimension;
    }

    public ThemeAlignmentPlacer GetFill()
    {
        return mFill;
    }
}
