/*
 * Packs a 20-bit metafile signature and a 12-bit graphics version into one 32-bit little-endian
 * integer, and unpacks it again. Reading and writing use the same masks, so a value written here
 * reads back to the same two parts.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusVersionCodec
{
    public static EmfPlusGraphicsVersion ReadGraphicsVersion(BinaryReader reader)
    {
        EmfPlusGraphicsVersion result = new EmfPlusGraphicsVersion();

        int packedValue = reader.ReadInt32();
        // The int is widened to long before the AND, so sign extension cannot leak into the
        // result; bits 12 to 31 become a value from 0 to 0xFFFFF. Example: 0x12345678 gives
        // signature 0x12345.
        result.MetafileSignature = (int)((packedValue & 0xFFFFF000L) >> 12);
        result.GraphicsVersion = (EmfPlusGraphicsVersionEnum)(packedValue & 0x00000FFF);

        return result;
    }

    public static void WriteGraphicsVersion(EmfPlusGraphicsVersion value, BinaryWriter writer)
    {
        // A signature wider than 20 bits is truncated; one with bit 19 set makes packedValue
        // negative, which still writes the intended bits.
        int packedValue = (value.MetafileSignature & 0x000FFFFF) << 12;
        packedValue = packedValue | (((int) value.GraphicsVersion) & 0x00000FFF);
        writer.Write(packedValue);
    }
}
