/*
 * Serializes the bounds array of a TextLayout4 as a 32-bit count followed by the rectangles. Read
 * and Write both choose RectangleIO2 when the layout's clip flag is set and RectangleFSerializer
 * otherwise. Read replaces the caller's reference with the rebuilt layout.
 */
using System.IO;

internal sealed class ArraySerializer : HeaderCodec
{
#region 公共方法

    public override bool Read(ref CadEntityFlags a, BinaryReader b, DecoderTables3 outputObject)
    {
        var layout = new TextLayout4(a);
        int count = b.ReadInt32();
        // The clip flag is not in the stream. It comes from the object passed in, so writer and
        // reader must see the same flag or the rectangles will be decoded with the wrong codec.
        if (layout.GetClipFlag())
        {
            layout.SetBoundsArray(RectangleIO2.ReadRectangles(count, b));
        }
        else
        {
            layout.SetBoundsArray(RectangleFSerializer.ReadRectangleFArray(count, b));
        }
        a = layout;
        return true;
    }

    public override void Write(CadEntityFlags a, BinaryWriter b, ResourceHolder7 outputObject)
    {
        var layout = a as TextLayout4;
        b.Write(layout.GetBoundsArray().Length);
        if (layout.GetClipFlag())
        {
            RectangleIO2.WriteRectangles(layout.GetBoundsArray(), b);
            return;
        }
        RectangleFSerializer.WriteRectangleFArray(layout.GetBoundsArray(), b);
    }

#endregion
}
