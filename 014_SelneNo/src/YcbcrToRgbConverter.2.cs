/*
 * Converts three-byte pixels through shared lookup tables into three or four output bytes, whose
 * positions come from the current PixelDataFormat. Initialize runs the base setup and then applies
 * bjjb. ApplyFormat stores the format and recomputes the output offsets that ConvertPixelRows
 * reads, so GetFormat returns whatever was last applied.
 */
using SelneNo;

internal sealed partial class YcbcrToRgbConverter : CmykConverterBase
{
    public PixelDataFormat GetFormat() => this.cdtv;

    public void SetFormat(PixelDataFormat value) => this.ApplyFormat(value);

    protected override void ConvertPixelRows(byte[] bytes, int destinationX, int length, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int indexY, indexBytes, indexDestination;
        int rangeLimitOffset = ColorTables.SampleRangeLimitOffset;
        byte[] table = ColorTables.Table;
        byte r, g, b;
        int offset;

        for (indexY = 0; indexY < height; indexY++)
        {
            indexBytes = destinationX + this.bjjh * indexY;
            indexDestination = destinationOffset + destinationStride * indexY;
            for (offset = 0; offset < width; offset++)
            {
                r = bytes[indexBytes++];
                g = bytes[indexBytes++];
                b = bytes[indexBytes++];

                // Each output indexes table at rangeLimitOffset plus the first byte plus a
                // per-channel term: bqyw of the third byte, bqyu of the second plus bqyv of the
                // third shifted right by 16, or bqyt of the second.
                destination[indexDestination + this.cdtq] = table[rangeLimitOffset + r + CmykConverterBase.bqyw[b]];
                destination[indexDestination + this.cdtr] = table[rangeLimitOffset + r + ((CmykConverterBase.bqyu[g] + CmykConverterBase.bqyv[b]) >> 16)];
                destination[indexDestination + this.cdts] = table[rangeLimitOffset + r + CmykConverterBase.bqyt[g]];

                if (this.cdtt)
                    destination[indexDestination + this.cdtp] = 255;

                // Advancing by cdtu, the channel count, keeps three-channel output packed with no
                // alpha slot.
                indexDestination += this.cdtu;
            }
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        this.SetFormat(this.bjjb);
    }

    private void ApplyFormat(PixelDataFormat value)
    {
        this.cdtv = value;
        int bNumber = -1;
        int stride = 1;
        bool isBgr = value.PixelFormat == PixelFormat.Bgr;
        if (isBgr)
        {
            bNumber = 3;
            stride = -1;
        }

        this.cdtp = 3;
        // For Bgr the three offsets run 2, 1, 0, and otherwise 0, 1, 2; cdtp stays 3 in both
        // cases.
        this.cdtq = bNumber = bNumber + stride;
        this.cdtr = bNumber = bNumber + stride;
        this.cdts = bNumber = bNumber + stride;
        this.cdtt = value.ChannelsCount == 4;
        this.cdtu = value.ChannelsCount;
    }
}
