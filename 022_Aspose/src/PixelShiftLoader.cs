/// <summary>
/// Pixel loader that moves each chunk's pixels in place by a fixed X/Y offset. Pixels pushed past
/// any edge of the chunk rectangle are dropped, and positions nothing moves into become 0.
/// </summary>
internal sealed class PixelShiftLoader : Aspose.PSD.IPartialArgb32PixelLoader {
    private readonly Aspose.PSD.Point offset;
    public PixelShiftLoader(Aspose.PSD.Point offset) {
        this.offset = offset;
    }
    public void Process(Aspose.PSD.Rectangle pixelsRectangle, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end) {
        int index, target;
        int[] shifted = new int[pixels.Length];
        int count;
        // Converts the 2-D offset to a flat index shift: width 10 and offset (2,1) give 12, so
        // pixel 0 (row 0, column 0) lands at 12 (row 1, column 2).
        int shift = offset.X + offset.Y * pixelsRectangle.Width;
        for (count = pixels.Length, index = 0; index < count; index++) {
            target = index + shift;
            if (target >= 0 && target < count) {
                // Checks the destination column so a pixel pushed past the left or right edge is
                // dropped rather than wrapping into the next row; with width 10 and X of 2, index
                // 9 gives column 11 and is skipped.
                int column = index % pixelsRectangle.Width + offset.X;
                if (column >= 0 && column < pixelsRectangle.Width) {
                    shifted[target] = pixels[index];
                }
            }
        }
        // Copies the result back into the caller's array; the byte count is the length times 4
        // because each int is 4 bytes.
        System.Buffer.BlockCopy(shifted, 0, pixels, 0, pixels.Length * 4);
    }
}
