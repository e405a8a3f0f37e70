/*
 * Writes a FloatRect3 as left, top, width and height, in that order. Any other object fails the
 * cast.
 */
using System.IO;

internal sealed class Vector4Serializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase wObj, BinaryWriter writer)
    {
        var rect = (FloatRect3)wObj;
        writer.Write(rect.GetLeft());
        writer.Write(rect.GetTop());
        writer.Write(rect.GetWidth());
        writer.Write(rect.GetHeight());
    }     
}
