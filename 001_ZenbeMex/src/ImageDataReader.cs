/*
 * Reads one image entry from a binary stream: it skips a leading int, then a kind value selects
 * nothing, a picture or a metafile. A picture holds either raw pixel rows, with a palette for
 * indexed formats, which Bitmap2 re-encodes into a byte array, or stored bytes that run up to a
 * position the caller gives. A metafile carries a flag and a length. A flag of 2 means a 22-byte
 * header is followed by two dropped bytes before the body.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using ZenbeMex.Themes;
internal sealed class ImageDataReader {
    private readonly BinaryInput reader;
    private readonly FieldStateReader fieldState;
    public ImageDataReader(BinaryInput input, FieldStateReader state) {
        reader = input;
        fieldState = state;
    }
    public olp ReadEntry(long endPosition) {
        // The first int is read only to move the stream forward; its value is not used.
        reader.ReadInt32();
        switch ((rcj)reader.ReadInt32()) {
        case (rcj)0:
            return null;
        case (rcj)1:
            return ReadPicture(endPosition);
        case (rcj)2:
            return ReadMetafile();
        default:
            throw new ArgumentOutOfRangeException();
        }
    }
    private PictureBlock ReadPicture(long endPosition) {
        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        int stride = reader.ReadInt32();
        PixelFormat pixelFormat = (PixelFormat)reader.ReadInt32();
        nnm storage = (nnm)reader.ReadInt32();
        switch (storage) {
        case (nnm)0:
            return new PictureBlock(ReadBitmap(width, height, stride, pixelFormat));
        case (nnm)1:
            return new PictureBlock(ReadRemaining(endPosition));
        default:
            throw new ArgumentOutOfRangeException();
        }
    }
    private byte[] ReadRemaining(long endPosition) {
        // Takes every byte from the current position up to endPosition, so the caller must pass a
        // position at or after the current one.
        return reader.ReadBytes((int)(endPosition - reader.BaseStream.Position));
    }
    private byte[] ReadBitmap(int width, int height, int stride, PixelFormat pixelFormat) {
        ColorValue2[] palette = null;
        if ((pixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed) {
            palette = ReadPalette();
        }
        Bitmap2 bitmap;
        // Computed as a long so that a large size is rejected by EnsureAvailable instead of
        // overflowing an int. For example, 70000 rows of 40000 bytes is 2.8e9.
        long size = (long)height * stride;
        EnsureAvailable(size);
        byte[] pixels = reader.ReadBytes((int)size);
        bitmap = new Bitmap2(width, height, pixelFormat, pixels, palette);
        try {
            using (MemoryStream output = new MemoryStream()) {
                // Bitmap2 writes its encoded form into the memory stream, so the returned array is
                // that encoded data, not the raw pixel rows.
                bitmap.cvge(output);
                output.Position = 0L;
                return output.ToArray();
            }
        } finally {
            bitmap.Dispose();
        }
    }
    private ColorValue2[] ReadPalette() {
        reader.ReadInt32();
        int count = reader.ReadInt32();
        // Rejects a negative palette count and any count larger than the bytes left in the stream.
        EnsureAvailable(count);
        ColorValue2[] colors = new ColorValue2[count];
        for (int i = 0; i < count; i++) {
            colors[i] = reader.bgww();
        }
        return colors;
    }
    private tqb ReadMetafile() {
        int num = reader.ReadInt32();
        int length = reader.ReadInt32();
        EnsureAvailable(length);
        // A flag of 2 goes through ReadWithHeader; any other value reads the length in bytes
        // directly.
        return new tqb((num == 2) ? ReadWithHeader(length) : reader.ReadBytes(length), fieldState);
    }
    private void EnsureAvailable(long length) {
        // Rejects negative lengths and any length past the end of the stream, so a corrupt size
        // raises InvalidDataException instead of causing a short read.
        if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position) {
            throw new InvalidDataException();
        }
    }
    private byte[] ReadWithHeader(int length) {
        // Needs 24 bytes beyond the body, 22 kept and 2 dropped. For example, a length of 100
        // consumes 124 bytes and returns 122.
        EnsureAvailable(length + 24L);
        using (MemoryStream memoryStream = new MemoryStream(length + 22)) {
            byte[] array = reader.ReadBytes(22);
            memoryStream.Write(array, 0, array.Length);
            // The two bytes between the header and the body are read and thrown away.
            reader.ReadBytes(2);
            byte[] array2 = reader.ReadBytes(length);
            memoryStream.Write(array2, 0, array2.Length);
            return memoryStream.ToArray();
        }
    }
}
