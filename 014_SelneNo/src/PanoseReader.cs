/*
 * Reads a 10-byte EMF PANOSE record, one byte per classification field in a fixed order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class PanoseReader
{
    public static EmfPanose ReadPanose(BinaryReader reader)
    {
        EmfPanose obj = new EmfPanose();
        // The read order must match the stream's field order. Casting a byte to an enum accepts
        // any value, including ones no member names.
        obj.FamilyType = (EmfFamilyType)reader.ReadByte();
        obj.SerifStyle = (EmfSerifStyle)reader.ReadByte();
        obj.Weight = (EmfWeight)reader.ReadByte();
        obj.Proportion = (EmfProportion)reader.ReadByte();
        obj.Contrast = (EmfContrast)reader.ReadByte();
        obj.StrokeVariation = (EmfStrokeVariation)reader.ReadByte();
        obj.ArmStyle = (EmfArmStyle)reader.ReadByte();
        obj.Letterform = (EmfLetterform)reader.ReadByte();
        obj.Midline = (EmfMidLine)reader.ReadByte();
        obj.XHeight = (EmfXHeight)reader.ReadByte();
        return obj;
    }
}
