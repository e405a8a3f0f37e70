/*
 * Reads a gradient record from the control's reader. The header gives a vertex count, a data size
 * and a shape kind, followed by one point and one 16-bit color per vertex. The remaining
 * shape-specific data is read by the GradientFill created for that kind. BuildFill turns the
 * stored points and colors into a brush, and ReadData must run first because all three fields
 * start null.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed class GradientRecord : Control
{
    private ColorValue[] colors = null;
    private PointF[] points = null;
    private GradientFill fill = null;

    public GradientRecord()
    {
    }

    protected override void ReadData()
    {
        GetReader().SkipHeader();
        int count = GetReader().ReadInt32();
        int dataSize = GetReader().ReadInt32();
        var kind = (GradientShapeKind)GetReader().ReadInt32();
        if (count < 0)
        {
            throw new InvalidDataException("Invalid gradient vertex count.");
        }

        var pointList = new List<PointF>();
        var colorList = new List<ColorValue>();
        for (int index = 0; index < count; index++)
        {
            pointList.Add(GetReader().ReadPointF());
            int red = GetReader().ReadUInt16();
            int green = GetReader().ReadUInt16();
            int blue = GetReader().ReadUInt16();
            GetReader().ReadUInt16();
            // Each 16-bit channel drops to 8 bits by integer division, e.g. 65535 / 256 = 255; the
            // fourth value is read and discarded.
            colorList.Add(new ColorValue(red / 256, green / 256, blue / 256));
        }

        points = pointList.ToArray();
        colors = colorList.ToArray();
        fill = GradientFill.Create(kind);
        fill.Read(GetReader(), dataSize);
    }

    public GradientBrush BuildFill()
    {
        return fill.CreateBrush(points, colors);
    }
}
