/// <summary>
/// Reads and writes one 32-bit value that packs a 20-bit metafile signature into the high bits and
/// a 12-bit graphics version into the low bits.
/// </summary>
internal static class EmfPlusGraphicsVersionSerializer
{
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusGraphicsVersion ReadGraphicsVersion(System.IO.BinaryReader binaryReader)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusGraphicsVersion emfPlusGraphicsVersion = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusGraphicsVersion();
        int value = binaryReader.ReadInt32();
        // The mask keeps bits 12 to 31 before the shift, so 0x12345678 gives signature 0x12345 and
        // version 0x678.
        emfPlusGraphicsVersion.MetafileSignature = (int)(((value & 0xFFFFF000) >> 12));
        emfPlusGraphicsVersion.GraphicsVersion = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusGraphicsVersionEnum)(value & 0xFFF);
        return emfPlusGraphicsVersion;
    }

    public static void WriteGraphicsVersion(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusGraphicsVersion emfPlusGraphicsVersion, System.IO.BinaryWriter binaryWriter)
    {
        // Signature bits above the low 20 are dropped before the shift, so only values from
        // 0x00000 to 0xFFFFF survive a round trip.
        int value = ((((int)emfPlusGraphicsVersion.MetafileSignature) & 0xFFFFF) << 12);
        value |= (int)emfPlusGraphicsVersion.GraphicsVersion & 0xFFF;
        binaryWriter.Write(value);
    }
}
