/*
 * Stores BorderMargins as four 32-bit integers in the order left, top, right, bottom. Read wraps
 * the incoming object, fills the sides and replaces the reference, and Write emits the same order
 * so the two stay in step.
 */
using System.IO;

internal sealed class RectSerializer : RecordSerializer4
{
    #region 公共方法
    public override bool Read(ref ImageWrapper2 a, BinaryReader b, DecoderTables3 outputObject)
    {
        var margins = new BorderMargins(a);
        margins.SetLeft(b.ReadInt32());
        margins.SetTop(b.ReadInt32());
        margins.SetRight(b.ReadInt32());
        margins.SetBottom(b.ReadInt32());
        a = margins;
        return true;
    }
    public override void Write(ImageWrapper2 a, BinaryWriter b, ResourceHolder7 outputObject)
    {
        var margins = a as BorderMargins;
        b.Write(margins.GetLeft());
        b.Write(margins.GetTop());
        b.Write(margins.GetRight());
        b.Write(margins.GetBottom());
    }
#endregion
}
