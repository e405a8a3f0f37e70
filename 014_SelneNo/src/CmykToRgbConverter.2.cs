/// <summary>
/// Decodes a byte stream of four-byte CMYK pixels into three RGB bytes each, using a colour
/// transform pipeline loaded with an input profile and an output profile from embedded resources.
/// DecodeByte buffers bytes in per-instance arrays. A pixel may therefore span calls, and one
/// instance must be fed its stream in order.
/// </summary>
internal sealed class CmykToRgbConverter : PixelRunDecoder {
    private readonly ColorTransformPipeline colorPipeline;
    private readonly int[] cmykValues = new int[4];
    private readonly double[] normalizedCmyk = new double[4];
    private readonly double[] rgbValues = new double[3];

    public CmykToRgbConverter() {
        System.IO.Stream inputStream = EmbeddedResources3.OpenInputProfileSource().Stream;
        System.IO.Stream outputStream = EmbeddedResources3.OpenOutputProfileSource().Stream;
        SelneNo.StreamContainer inputContainer = new SelneNo.StreamContainer(inputStream);
        SelneNo.StreamContainer outputContainer = new SelneNo.StreamContainer(outputStream);
        this.colorPipeline = new ColorTransformPipeline(true, true, true);

        // If the container's stream fails to parse, the profile is loaded again from a freshly
        // opened resource stream. The input profile is always loaded before the output profile.
        try {
            this.colorPipeline.Load(inputContainer.Stream);
        } catch(RecordParseException) {
            this.colorPipeline.Load(EmbeddedResources3.OpenInputProfileSource().Stream);
        }

        try {
            this.colorPipeline.Load(outputContainer.Stream);
        } catch(RecordParseException) {
            this.colorPipeline.Load(EmbeddedResources3.OpenOutputProfileSource().Stream);
        }
    }

    public override SelneNo.PixelDataFormat GetPixelFormat() {
        SelneNo.PixelDataFormat cmyk = SelneNo.PixelDataFormat.Cmyk;
        return new SelneNo.PixelDataFormat(cmyk.ChannelBits, cmyk.PixelFormat, StringTable.GetString(1522703513), false);
    }

    public override int DecodeByte(byte value, byte[] output, int offset) {
        int[] values = this.cmykValues;
        CmykToRgbConverter self = this;
        // The inherited remainingBits counts the buffered bytes, 0 to 3, and picks the slot for
        // this byte.
        byte index = self.remainingBits;
        self.remainingBits = (byte)(index + 1);
        values[(int)index] = value & 255;
        if(this.remainingBits == 4) {
            for(int channel = 0; channel < 4; channel++) {
                // Each byte is inverted and scaled into 0 to 1: 0 becomes 1.0, 51 becomes 0.8 and
                // 255 becomes 0.
                this.normalizedCmyk[channel] = (double)System.Math.Abs(this.cmykValues[channel] - 255) / 255.0d;
            }

            this.colorPipeline.Transform(this.normalizedCmyk, this.rgbValues);
            // RGB results are scaled by 255 and truncated to bytes, written at offset, offset + 1
            // and offset + 2.
            output[offset++] = (byte)(this.rgbValues[0] * 255.0d);
            output[offset++] = (byte)(this.rgbValues[1] * 255.0d);
            output[offset] = (byte)(this.rgbValues[2] * 255.0d);
            // Resets the counter after three bytes have been written. While fewer than four input
            // bytes are buffered, the method returns 0 and writes nothing.
            this.remainingBits = 0;
            return 3;
        }

        return 0;
    }
}
