internal sealed partial class ChannelData3 : IPositionSetter
{
    private LineStyle lineStyle;
    private float width;
    private RgbColor color;
    private int dashOffset;
    private LineJoin lineJoin;
    private byte[] dashPattern;
    private ChannelData3.DrawMode drawMode;
    /// <summary>
    /// The constructor sets up a solid black stroke one unit wide with round joins, and leaves
    /// dashPattern null and dashOffset zero.
    /// </summary>
    internal ChannelData3()
    {
        lineStyle = LineStyle.Solid;
        width = 1;
        color = RgbColor.Black;
        lineJoin = LineJoin.Round;
        drawMode = ChannelData3.DrawMode.Stroked;
    }
}
