internal static class AlphaApplier
{
  public static ColorPalette3 ApplyAlphaChannel(ColorPalette3 palette, byte[] alpha)
  {
    int[] array = palette.w0iFd();
    // Only the first alpha.Length entries are changed; alpha bytes past the end of the palette
    // are ignored.
    for (int i = 0; i < System.Math.Min(alpha.Length, array.Length); i++)
    {
      // The alpha byte replaces the top eight bits and keeps RGB; for example, alpha 0x80 applied
      // to 0xFF112233 gives 0x80112233.
      array[i] = (alpha[i] << 24) | (array[i] & 0xFFFFFF);
    }
    return new ArgbPixelBuffer(array);
  }
}
