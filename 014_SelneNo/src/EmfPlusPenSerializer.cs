/*
 * Reads and writes the fixed header of EMF+ pen data: flags, unit and width, in that order,
 * followed by optional fields. ReadPenData and WritePenData must keep the same field order for
 * files to round-trip.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusPenSerializer
{
    public static EmfPlusPenData ReadPenData(BinaryReader reader)
    {
        EmfPlusPenData penData = new EmfPlusPenData();
        penData.PenDataFlags = (EmfPlusPenDataFlags)reader.ReadInt32();
        penData.PenUnit = (EmfPlusUnitType)reader.ReadInt32();
        penData.PenWidth = reader.ReadSingle();
        // The flags are read first because PenSerializer2 uses them to decide which optional
        // fields follow.
        penData.OptionalData = PenSerializer2.ReadPenOptionalData(penData.PenDataFlags, reader);
        return penData;
    }

    public static void WritePenData(EmfPlusPenData thisObj, BinaryWriter writer)
    {
        writer.Write((int)thisObj.PenDataFlags);
        writer.Write((int)thisObj.PenUnit);
        // The flags passed here must match OptionalData, or the reader will expect different
        // fields than were written.
        writer.Write((float)thisObj.PenWidth);
        PenSerializer2.WritePenOptionalData(thisObj.OptionalData, thisObj.PenDataFlags, writer);
    }
}
