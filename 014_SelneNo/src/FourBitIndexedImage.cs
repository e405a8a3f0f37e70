/// <summary>
/// BMP raster image whose pixels are 4-bit palette indices packed two per byte. Each index is
/// expanded to an ARGB int through the palette from adai().
/// </summary>
internal sealed class FourBitIndexedImage : BmpRasterImage {
    public FourBitIndexedImage(BmpImageHeader a, SelneNo.StreamContainer b, SelneNo.IColorPalette c, SelneNo.LoadOptions g) : base(a, b, c, g) {
    }

    public override bool IsRawDataAvailable {
        get {
            return false;
        }
    }

    /// <summary>
    /// Converts rectangle c from packed rows in b, which are g bytes apart, into a, one int per
    /// pixel. Even image columns use the high nibble. For example, with c.X odd, i=0 reads the low
    /// nibble of byte 0 and i=1 reads the high nibble of byte 1.
    /// </summary>
    public override void ConvertToArgb32(int[] a, byte[] b, SelneNo.Rectangle c, int g) {
        // Without a palette there is no way to map indices to colors, so conversion is refused.
        if (this.adai() == null) {
            throw new System.NotSupportedException(StringTable.GetString(1522916454));
        }
        var num = 0;
        while (num < c.Height) {
            var rowOffset = c.Width * num;
            var num2 = g * num;
            var i = 0;
            var num3 = c.X % 2;
            while (i < c.Width) {
                var num4 = (1 - i % 2 - num3) * 4;
                if (num4 < 0) {
                    num4 += 8;
                }
                var num5 = (i + num3) / 2;
                var index = b[num2 + num5] >> num4 & 15;
                a[rowOffset + i] = this.adai().GetArgb32Color(index);
                i++;
            }
            num++;
        }
    }
}
