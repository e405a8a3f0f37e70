/*
 * An extension-kind palette-based image chunk that keeps a required PaletteSource and a 255-byte
 * buffer with position, length and current-byte state.
 */
using System;
internal sealed class ChunkBuffer2: PaletteBasedImage
{
    private int bufferPosition;
    private int bufferLength;
    private byte currentByte;
    private readonly PaletteSource paletteSource;
    private byte[] buffer = new byte[255];
    public ChunkBuffer2(PaletteSource blockParser, int index): base(index, ChunkKind.Extension)
    {
        // A null parser is rejected here, so the readonly paletteSource is set only to a non-null
        // value.
        if (blockParser == null)
        {
            throw new ArgumentNullException(StringTable.szd(1625572263));
        }
        this.paletteSource = blockParser;
    }
}
