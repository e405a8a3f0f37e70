/*
 * Reads a ten-byte PANOSE record in order from FamilyType to XHeight and casts each byte to its
 * enum, so byte values with no named member are kept as raw numbers. If the stream ends early,
 * BinaryReader throws EndOfStreamException.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfPanoseReader
{
    public static EmfPanose ReadPanose(BinaryReader r)
    {
        var panose = new EmfPanose();
        panose.FamilyType = (EmfFamilyType)r.ReadByte();
        panose.SerifStyle = (EmfSerifStyle)r.ReadByte();
        panose.Weight = (EmfWeight)r.ReadByte();
        panose.Proportion = (EmfProportion)r.ReadByte();
        panose.Contrast = (EmfContrast)r.ReadByte();
        panose.StrokeVariation = (EmfStrokeVariation)r.ReadByte();
        panose.ArmStyle = (EmfArmStyle)r.ReadByte();
        panose.Letterform = (EmfLetterform)r.ReadByte();
        panose.Midline = (EmfMidLine)r.ReadByte();
        panose.XHeight = (EmfXHeight)r.ReadByte();
        return panose;
    }
}
