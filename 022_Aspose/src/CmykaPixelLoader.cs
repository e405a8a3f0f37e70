/// <summary>
/// Produces the four-byte-per-pixel CMYK output buffer that the TIFF scanline writer base works
/// from. When no raw settings are given, or their format is Cmyk, the incoming bytes are wrapped as
/// they are. For Cmyka, each five-byte pixel is alpha-blended over a background color. The
/// constructor converts that background once from the options' RGB color to CMYK bytes. After each
/// call, OutputOffset is set to the buffer's length.
/// </summary>
internal sealed class CmykaPixelLoader : TiffWriterFactory.ScanlineWriter {
    private readonly byte[] backgroundCmyk;
    private readonly Aspose.PSD.RawDataSettings rawDataSettings;
    /// <summary>
    /// With no raw settings the base is given 4 as the bits-per-pixel value; otherwise the value
    /// comes from the settings' pixel format.
    /// </summary>
    public CmykaPixelLoader(Aspose.PSD.ImageOptions.TiffOptions options, int position, int width, int height, Aspose.PSD.RawDataSettings settings, BlockKind kind) : base(options, position, width, height, settings != null ? settings.PixelDataFormat.BitsPerPixel : 4, kind) {
        this.rawDataSettings = settings;
        // Converted once here so each blended pixel only reads four stored bytes.
        this.backgroundCmyk = this.ToCmykBytes(options.aodj());
    }
    protected override void ProcessBytes(byte[] data, int offset, int length) {
        if (this.rawDataSettings == null || this.rawDataSettings.PixelDataFormat == Aspose.PSD.PixelDataFormat.Cmyk) {
            this.OutputBuffer = new ChunkedByteArray(data);
        } else if (this.rawDataSettings.PixelDataFormat == Aspose.PSD.PixelDataFormat.Cmyka) {
            // Output holds four bytes for every five input bytes; for example, 10 input bytes (two
            // pixels) give an 8-byte buffer.
            this.OutputBuffer = new ChunkedByteArray((long) (data.Length / 5 * 4));
            BlendCmyka(data, this.OutputBuffer, this.backgroundCmyk);
        }
        // Points the base's output offset at the end of the buffer just assigned.
        this.OutputOffset = this.OutputBuffer.GetLength();
    }
    private static void BlendCmyka(byte[] source, ChunkedByteArray target, byte[] background) {
        int outIndex = 0;
        // The index + 4 bound stops before a trailing partial pixel, so leftover bytes short of
        // five are dropped.
        for (int index = 0; index + 4 < source.Length; index += 5) {
            byte alpha = source[index + 4];
            byte cyan = source[index];
            byte magenta = source[index + 1];
            byte yellow = source[index + 2];
            byte black = source[index + 3];
            // Alpha 0 copies the background and alpha 255 copies the pixel, which skips the
            // floating-point blend for the two common cases.
            switch (alpha) {
                case  0: {
                    target[outIndex++] = background[0];
                    target[outIndex++] = background[1];
                    target[outIndex++] = background[2];
                    target[outIndex++] = background[3];
                    continue;
                }
                case  255: {
                    target[outIndex++] = cyan;
                    target[outIndex++] = magenta;
                    target[outIndex++] = yellow;
                    target[outIndex++] = black;
                    continue;
                }
            }
            // Linear blend, truncated by the byte cast; for example, alpha 128, cyan 200 and
            // background cyan 0 give 200 × 0.502 ≈ 100.4, stored as 100.
            double weight = alpha / 255.0;
            double inverseWeight = (255 - alpha) / 255.0;
            target[outIndex++] = (byte) (cyan * weight + background[0] * inverseWeight);
            target[outIndex++] = (byte) (magenta * weight + background[1] * inverseWeight);
            target[outIndex++] = (byte) (yellow * weight + background[2] * inverseWeight);
            target[outIndex++] = (byte) (black * weight + background[3] * inverseWeight);
        }
    }
    /// <summary>
    /// RGB to CMYK: black is the smallest of the inverted channels, and the rest are rescaled by 1
    /// − black; for example, pure red (255, 0, 0) gives [0, 255, 255, 0].
    /// </summary>
    private byte[] ToCmykBytes(Aspose.PSD.Color color) {
        double cyan = 1 - color.R / 255.0;
        double magenta = 1 - color.G / 255.0;
        double yellow = 1 - color.B / 255.0;
        double black = System.Math.Min(System.Math.Min(cyan, magenta), yellow);
        // Black near 1 (RGB 0, 0, 0) would divide by almost zero, so C, M and Y are set to 0,
        // which gives [0, 0, 0, 255].
        if (System.Math.Abs(black - 1) < 0.001) {
            double zero = 0;
            yellow = zero;
            magenta = zero;
            cyan = zero;
        } else {
            cyan = (cyan - black) / (1 - black);
            magenta = (magenta - black) / (1 - black);
            yellow = (yellow - black) / (1 - black);
        }
        byte[] result = new byte[4];
        // Clamping to 0–255 keeps rounding drift from wrapping around in the byte cast.
        result[0] = (byte) System.Math.Max(0, System.Math.Min(255, 255.0 * cyan));
        result[1] = (byte) System.Math.Max(0, System.Math.Min(255, 255.0 * magenta));
        result[2] = (byte) System.Math.Max(0, System.Math.Min(255, 255.0 * yellow));
        result[3] = (byte) System.Math.Max(0, System.Math.Min(255, 255.0 * black));
        return result;
    }
}
