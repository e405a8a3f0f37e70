/*
 * Packs font data into a version-3 container of three LZMA-compressed blocks behind a 10-byte
 * header, and unpacks it again. The header is a version byte, one 24-bit field, and the 24-bit
 * start offsets of the second and third blocks. Encode returns null when FontRebuilder cannot
 * rebuild the font. Decode checks the version and offsets, slices the three blocks, decompresses
 * them and passes them to FontTableConverter.
 */
using System;
using System.IO;

internal sealed class MtxCodec {
    public static byte[] Encode(byte[] fontData) {
        using (MemoryStream stream = new MemoryStream()) {
            BigEndianWriter writer = new BigEndianWriter(stream);
            writer.Write((byte)3);
            // Decode reads this field and discards it.
            writer.WriteInt24(16777215);
            ByteBlocks blocks = FontRebuilder.RebuildFont(fontData);
            if (blocks == null) {
                return null;
            }
            byte[] firstBlock = LzmaEncoder.Compress(blocks.GetFirstBlock());
            byte[] secondBlock = LzmaEncoder.Compress(blocks.GetSecondBlock());
            byte[] thirdBlock = LzmaEncoder.Compress(blocks.GetThirdBlock());
            // Offsets count from the start of the data, after a header of 1+3+3+3 = 10 bytes. For
            // example, compressed blocks of 100 and 50 bytes give a second offset of 110 and a
            // third offset of 160.
            int secondOffset = 10 + firstBlock.Length;
            int thirdOffset = secondBlock.Length + secondOffset;
            writer.WriteInt24(secondOffset);
            writer.WriteInt24(thirdOffset);
            writer.Write(firstBlock);
            writer.Write(secondBlock);
            writer.Write(thirdBlock);
            return stream.ToArray();
        }
    }
    public static byte[] Decode(byte[] data) {
        using (MemoryStream stream = new MemoryStream(data)) {
            BinaryStreamReader2 reader = new BinaryStreamReader2(stream);
            if (reader.ReadUInt8() != 3) {
                throw new InvalidOperationException("Unsupported MTX version.");
            }
            // The field after the version plays no part in decoding.
            reader.ReadInt24();
            int secondOffset = reader.ReadInt24();
            int thirdOffset = reader.ReadInt24();
            // The second block must not start after the third, and the third must start inside the
            // data.
            if (secondOffset > thirdOffset || thirdOffset >= data.Length) {
                throw new InvalidOperationException("The MTX data is not valid.");
            }
            // Reads run in order, so each length is the next offset minus the current position.
            // With offsets 110 and 160, this reads 100 bytes, then 50, then the rest.
            byte[] firstBlock = reader.ReadBytes(secondOffset - (int)stream.Position);
            byte[] secondBlock = reader.ReadBytes(thirdOffset - (int)stream.Position);
            byte[] thirdBlock = reader.ReadBytes(data.Length - (int)stream.Position);
            byte[] first = Decompressor.Decompress(firstBlock);
            byte[] second = Decompressor.Decompress(secondBlock);
            byte[] third = Decompressor.Decompress(thirdBlock);
            return FontTableConverter.ConvertFontTables(first, second, third);
        }
    }
}
