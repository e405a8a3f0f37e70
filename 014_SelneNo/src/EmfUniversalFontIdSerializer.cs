/*
 * Reads and writes a universal font id as two 32-bit integers, Checksum then Index, in
 * BinaryReader and BinaryWriter's little-endian order. Both methods must keep that field order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

    internal sealed class EmfUniversalFontIdSerializer
    {
        public EmfUniversalFontIdSerializer()
        {
        }

        public static EmfUniversalFontId ReadUniversalFontId(BinaryReader reader)
        {
            return new EmfUniversalFontId() {Checksum = reader.ReadInt32(), Index = reader.ReadInt32()};
        }

        public static void WriteUniversalFontId(BinaryWriter writer, EmfUniversalFontId fontId)
        {
            writer.Write(fontId.Checksum);
            writer.Write(fontId.Index);
        }
    }
