/*
 * Converts EMF+ image attributes to and from a binary stream as six fixed 32-bit-style fields:
 * graphics version, data flags, wrap mode, clamp colour, object clamp and a reserved value. The
 * writer emits them in exactly the order the reader consumes them.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class ImageAttributesIo
{
    public static EmfPlusImageAttributes ReadImageAttributes(BinaryReader reader)
    {
        var attributes = new EmfPlusImageAttributes();
        attributes.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
        var dataFlags = reader.ReadInt32();
        attributes.WrapMode = (EmfPlusWrapMode)reader.ReadInt32();
        attributes.ClampArgb32Color = BinaryIntIO.ReadInt(reader);
        attributes.ObjectClamp = (EmfPlusObjectClamp)reader.ReadInt32();
        var reserved = reader.ReadInt32();
        return attributes;
    }

    public static void WriteImageAttributes(EmfPlusImageAttributes attributes, BinaryWriter writer)
    {
        // Field order here must match ReadImageAttributes one for one, because the reader takes
        // each value by position with no tags or lengths.
        EmfPlusVersionCodec.WriteGraphicsVersion(attributes.Version, writer);
        writer.Write(0); // ImageAttributesDataFlags is reserved field and should be 0
        writer.Write((int)attributes.WrapMode);
        BinaryIntIO.WriteInt(attributes.ClampArgb32Color, writer);
        writer.Write((int)attributes.ObjectClamp);
        writer.Write(0); // Reserved field and should be 0
    }
}
