/// <summary>
/// Reads and writes EMF+ pen data as flags, unit and width, followed by optional data whose content
/// depends on the flags.
/// </summary>
internal static class PenDataSerializer {
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenData ReadPenData(System.IO.BinaryReader reader) {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenData penData = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenData(){PenDataFlags = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPenDataFlags)reader.ReadInt32(), PenUnit = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType)reader.ReadInt32(), PenWidth = reader.ReadSingle()};
        // The flags are read before the optional data because PenOptionalDataCodec uses them to
        // decide what follows.
        penData.OptionalData = PenOptionalDataCodec.ReadPenOptionalData(penData.PenDataFlags, reader);
        return penData;
    }

    public static void WritePenData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPenData penData, System.IO.BinaryWriter writer) {
        // Field order and widths mirror ReadPenData.
        writer.Write((int)penData.PenDataFlags);
        writer.Write((int)penData.PenUnit);
        writer.Write((float)penData.PenWidth);
        PenOptionalDataCodec.WritePenOptionalData(penData.OptionalData, penData.PenDataFlags, writer);
    }
}
