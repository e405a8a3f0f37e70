/// <summary>
/// Media-query filter that takes a width and a height from items 0 and 2 of a ValueList and matches
/// a device whose width-to-height ratio equals theirs.
/// </summary>
internal sealed class AspectRatioFilter : FormatHandler {
    private float ratioWidth;
    private float ratioHeight;
    public AspectRatioFilter(string a, ValueCodeBase b) : base(a, b) {
        ValueList values = b as ValueList;
        if (values != null) {
            ratioWidth = ((TypedRecord)values[0]).GetFloat(1);
            ratioHeight = ((TypedRecord)values[2]).GetFloat(1);
        }
    }
    public override bool Matches(MediaQueryContext a) {
        // The float comparison is exact; without a ValueList both fields stay 0, 0/0 gives NaN,
        // and NaN never compares equal, so the result is then false.
        return ratioWidth / ratioHeight == (float)a.GetDeviceSize().Width / (float)a.GetDeviceSize().Height;
    }
}
