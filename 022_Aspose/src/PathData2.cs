using Aspose.PSD;

/// <summary>
/// Holds a table of point arrays.
/// </summary>
internal sealed class PathData2
{
    private PointF[][] keyMap;
    public PathData2(PointF[][] keyMap) { this.keyMap = keyMap; }
    public PointF[][] GetPaths() { return keyMap; }
}
