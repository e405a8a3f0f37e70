/*
 * Before the line body, reads two 3D points into the line's first point and then its second.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class TwoPointEntityHandler : LineEntityConverter
{
    protected override void WriteBeforeLine()
    {
        Read3DPointInto(GetLine().FirstPoint);
        Read3DPointInto(GetLine().SecondPoint);
    }
}
