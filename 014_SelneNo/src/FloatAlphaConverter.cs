internal sealed partial class FloatAlphaConverter : CmsPixelConverter
{
    protected override void Initialize() 
        => cauz = this.bjjb.ChannelsCount == 4;

    /// <summary>
    /// Fills palette with 255 minus each of the first rzr bytes, so 0 becomes 255 and 255 becomes
    /// 0.
    /// </summary>
    protected override unsafe void ConvertInvertedBytesToFloats(float[] palette, byte* pixels)
    {
        for (int i = 0; i < this.rzr; i++)
            palette[i] = 0xFF - pixels[i];
    }

    protected override unsafe void WriteFloatsAsBytes(float[] palette, byte* pixels)
    {
        if (this.rzq)
        {
            // Writes the first rzs floats in reverse order, each scaled by 255; with rzs 3,
            // palette[0] lands in pixels[2].
            for (int i = this.rzs - 1, index = 0; index < this.rzs; index++)
                pixels[i--] = CmsPixelConverter.ToByte(palette[index] * 255);
        }
        else
            base.WriteFloatsAsBytes(palette, pixels);

        // This runs after either branch above.
        if (cauz)
            pixels[3] = 0xFF;
    }
}
