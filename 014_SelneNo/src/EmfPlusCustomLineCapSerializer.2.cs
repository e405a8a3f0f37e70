/*
 * Reads and writes a custom line cap record: a graphics version, a 32-bit data type code, then a
 * payload whose layout depends on that type. Default data goes through EmfPlusCustomLineCapCodec
 * and adjustable-arrow data goes through EmfPlusArrowCapSerializer.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusCustomLineCapSerializer {
    public static EmfPlusCustomLineCap Read(BinaryReader reader) {
        EmfPlusCustomLineCap lineCap = new EmfPlusCustomLineCap();
        lineCap.Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(reader);
        lineCap.Type = (EmfPlusCustomLineCapDataType)reader.ReadInt32();
        EmfPlusCustomBaseLineCap data = null;
        EmfPlusCustomLineCapDataType type = lineCap.Type;
        if (type == EmfPlusCustomLineCapDataType.CustomLineCapDataTypeDefault) {
            data = EmfPlusCustomLineCapCodec.ReadCustomLineCap(reader);
        } else if (type == EmfPlusCustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow) {
            data = EmfPlusArrowCapSerializer.ReadArrowData(reader);
        }
        lineCap.CustomLineCapData = data;
        return lineCap;
    }
    public static void Write(EmfPlusCustomLineCap lineCap, BinaryWriter writer) {
        EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(lineCap.Version, writer);
        writer.Write((int)lineCap.Type);
        EmfPlusCustomLineCapDataType type = lineCap.Type;
        if (type == EmfPlusCustomLineCapDataType.CustomLineCapDataTypeDefault) {
            // The as cast yields null when the stored data object does not match the declared
            // Type, and that null is what the codec receives.
            EmfPlusCustomLineCapCodec.WriteCustomLineCap(lineCap.CustomLineCapData as EmfPlusCustomLineCapData, writer);
        } else if (type == EmfPlusCustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow) {
            EmfPlusArrowCapSerializer.WriteArrowData(lineCap.CustomLineCapData as EmfPlusCustomLineCapArrowData, writer);
        }
    }
}
