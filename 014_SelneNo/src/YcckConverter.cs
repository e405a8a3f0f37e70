/// <summary>
/// Converts RGB pixels to inverted YCCK bytes for a wrapped loader. Each pixel goes through an ICC
/// pipeline to CMYK, and C, M and Y are turned back into RGB. That RGB is then re-expressed as
/// YCbCr, with the black channel kept beside it. Both ConvertRow overloads run the same per-pixel
/// steps and write four output bytes per pixel; they differ only in how they read input.
/// </summary>
internal sealed class YcckConverter : PartialPixelLoader5 {
    private readonly ColorTransformPipeline pipeline;
    public YcckConverter(SelneNo.IPartialRawDataLoader loader, System.IO.Stream cmykIccStream, System.IO.Stream rgbIccStream) {
        wrappedLoader = loader;
        pixelDataFormat = SelneNo.PixelDataFormat.Ycck;
        pipeline = new ColorTransformPipeline();
        // Profiles are added CMYK first, then RGB, and each call passes an embedded resource
        // stream alongside the given stream.
        pipeline.AddProfilesWithFallback(cmykIccStream, EmbeddedResources.CreateSecondaryResourceSource().Stream);
        pipeline.AddProfilesWithFallback(rgbIccStream, EmbeddedResources.CreatePrimaryResourceSource().Stream);
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetBytesPerPixel() { return 4; }
    protected override void ConvertRow(byte[] source, byte[] destination) {
        int count = 0;
        // Input must be packed three bytes per pixel, and the destination needs four bytes per
        // input triple. For example, 6 source bytes fill 8 destination bytes.
        if (source.Length % 3 != 0) throw new UnsupportedFormatException();
        float[] rgb = new float[3];
        float[] cmyk = new float[4];
        for (int index = 0; index < source.Length; index += 3) {
            rgb[0] = source[index] / 255f;
            rgb[1] = source[index + 1] / 255f;
            rgb[2] = source[index + 2] / 255f;
            pipeline.Transform(rgb, cmyk);
            double cyan = cmyk[0] * 255f;
            double magenta = cmyk[1] * 255f;
            double yellow = cmyk[2] * 255f;
            double black = cmyk[3] * 255f;
            // Clamping before subtracting keeps each RGB channel within 0 to 255.
            double red = 255d - GeometryHelper3.Clamp(cyan, 0d, 255d);
            double green = 255d - GeometryHelper3.Clamp(magenta, 0d, 255d);
            double blue = 255d - GeometryHelper3.Clamp(yellow, 0d, 255d);
            double luma = red * 0.299 + green * 0.587 + blue * 0.114;
            double chromaBlue = 128d - 0.16874 * red - 0.33126 * green + 0.5 * blue;
            double chromaRed = 128d + 0.5 * red - 0.41869 * green - 0.08131 * blue;
            // Each output byte is 255 minus its clamped value, truncated. For example, CMYK of all
            // zeros gives RGB 255, 255, 255 and luma 255, which is stored as 0, while black 0 is
            // stored as 255.
            destination[count] = (byte)(255d - GeometryHelper3.Clamp(luma, 0d, 255d));
            destination[count + 1] = (byte)(255d - GeometryHelper3.Clamp(chromaBlue, 0d, 255d));
            destination[count + 2] = (byte)(255d - GeometryHelper3.Clamp(chromaRed, 0d, 255d));
            destination[count + 3] = (byte)(255d - GeometryHelper3.Clamp(black, 0d, 255d));
            count += 4;
        }
    }
    protected override void ConvertRow(int[] pixels, int start, int length, byte[] destination, int destinationOffset = 0) {
        int offset = destinationOffset;
        byte[] output = destination;
        float[] rgb = new float[3];
        float[] cmyk = new float[4];
        for (int i = start; i < start + length; i++) {
            int pixel = pixels[i];
            // Bits 16 to 23, 8 to 15 and 0 to 7 are read as red, green and blue, and the top byte
            // is ignored. Output begins at destinationOffset.
            rgb[0] = ((pixel >> 16) & 0xFF) / 255f;
            rgb[1] = ((pixel >> 8) & 0xFF) / 255f;
            rgb[2] = (pixel & 0xFF) / 255f;
            pipeline.Transform(rgb, cmyk);
            double cyan = cmyk[0] * 255f;
            double magenta = cmyk[1] * 255f;
            double yellow = cmyk[2] * 255f;
            double black = cmyk[3] * 255f;
            double red = 255d - GeometryHelper3.Clamp(cyan, 0d, 255d);
            double green = 255d - GeometryHelper3.Clamp(magenta, 0d, 255d);
            double blue = 255d - GeometryHelper3.Clamp(yellow, 0d, 255d);
            double luma = red * 0.299 + green * 0.587 + blue * 0.114;
            double chromaBlue = 128d - 0.16874 * red - 0.33126 * green + 0.5 * blue;
            double chromaRed = 128d + 0.5 * red - 0.41869 * green - 0.08131 * blue;
            output[offset] = (byte)(255d - GeometryHelper3.Clamp(luma, 0d, 255d));
            output[offset + 1] = (byte)(255d - GeometryHelper3.Clamp(chromaBlue, 0d, 255d));
            output[offset + 2] = (byte)(255d - GeometryHelper3.Clamp(chromaRed, 0d, 255d));
            output[offset + 3] = (byte)(255d - GeometryHelper3.Clamp(black, 0d, 255d));
            offset += 4;
        }
    }
}
