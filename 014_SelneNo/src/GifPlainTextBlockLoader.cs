/// <summary>
/// Recognizes and parses a GIF plain-text block. CanLoad only inspects two leading bytes. Load
/// reads a fixed 15-byte header and validates its first three bytes. It then unpacks the text grid
/// and colour fields and collects the trailing data sub-blocks into the returned block.
/// </summary>
internal sealed class GifPlainTextBlockLoader : GifBlockLoader {
    public override bool CanLoad(SelneNo.StreamContainer stream) {
        if (stream == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312987344));
        }
        bool result = false;
        byte[] signature = new byte[2];
        // If fewer than two bytes can be read, CanLoad returns false instead of throwing.
        if (stream.Read(signature) == signature.Length) {
            result = signature[0] == 33 && signature[1] == 1;
        }
        return result;
    }
    public override SelneNo.FileFormats.Gif.IGifBlock Load(SelneNo.StreamContainer stream, SelneNo.IColorPalette globalColorTable) {
        byte[] header = GifHelpers.ReadBytes(stream, 15);
        if (header[0] != 33) {
            throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringDecoder.DecodeString(312987367));
        }
        if (header[1] != 1) {
            throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringDecoder.DecodeString(312987324));
        }
        // Byte 2 must be 12, which matches the twelve field bytes at offsets 3 through 14 that
        // follow it.
        if (header[2] != 12) {
            throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringDecoder.DecodeString(312987256));
        }
        // Offsets 3, 5, 7 and 9 each hold a two-byte value, and BitConverter reads them in the
        // machine's byte order.
        ushort textGridLeft = System.BitConverter.ToUInt16(header, 3);
        ushort textGridTop = System.BitConverter.ToUInt16(header, 5);
        ushort textGridWidth = System.BitConverter.ToUInt16(header, 7);
        ushort textGridHeight = System.BitConverter.ToUInt16(header, 9);
        byte cellWidth = header[11];
        byte cellHeight = header[12];
        byte foregroundColorIndex = header[13];
        byte backgroundColorIndex = header[14];
        byte[] plainTextData = GifHelpers.ReadSubBlocks(stream);
        return new SelneNo.FileFormats.Gif.Blocks.GifPlainTextRenderingBlock(textGridLeft, textGridTop, textGridWidth, textGridHeight, cellWidth, cellHeight, foregroundColorIndex, backgroundColorIndex, plainTextData);
    }
}
