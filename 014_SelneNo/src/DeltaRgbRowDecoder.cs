/*
 * Decodes rows whose three channels are stored as byte deltas from the previous pixel. Running
 * sums carry across tiles until BeginRow zeroes them. WritePixels turns each sum into Lab and then
 * ARGB, while CopyPixels only advances the sums.
 */
using System;
using SelneNo;

internal sealed class DeltaRgbRowDecoder : LabScanlineConverter
{
    private byte l;
    private byte a;
    private byte b;

    public DeltaRgbRowDecoder(int bitsPerSample, int palettSize, int frameWidth, Rectangle restrictToRect) : base(bitsPerSample, palettSize, frameWidth, restrictToRect)
    {
    }
    protected override void WritePixels(object data, ref int pos, byte[] iccRgb, int startInd, int step, int tileWidth)
    {
        var colorValues = (int[])data;

        var rl = l;
        var ga = a;
        var bb = b;
        for (int i = 0; i < tileWidth; i++)
        {
            // Byte casts make the sums wrap modulo 256, so a delta of 10 on a sum of 250 gives 4.
            rl = (byte)(iccRgb[startInd] + rl);
            // L is rescaled from 0–255 to 0–100 and rounded: 255 gives 100, and 128 gives 50.
            var lValue = (byte)(0.5 + (100.0 * rl / 255.0));

            ga = (byte)(iccRgb[startInd + 1] + ga);
            bb = (byte)(iccRgb[startInd + 2] + bb);

            var icc2Lab = new sbyte[3];
            // Copying the bytes into an sbyte array reinterprets a and b as signed, so 200 becomes
            // -56.
            Buffer.BlockCopy(new[] { lValue, ga, bb }, 0, icc2Lab, 0, 3);
            colorValues[pos++] = this.LabToArgb(icc2Lab[0], icc2Lab[1], icc2Lab[2]);
            startInd += Step;
        }

        l = (byte)rl;
        a = (byte)ga;
        b = (byte)bb;
    }

    protected override void BeginRow()
    {
        l = 0;
        a = 0;
        b = 0;
    }
    protected override void CopyPixels(byte[] iccRgb, int startInd, int step, int tileWidth)
    {
        var rl = l;
        var ga = a;
        var bb = b;
        for (int i = 0; i < tileWidth; i++)
        {
            rl = (byte)(iccRgb[startInd] + rl);

            ga = (byte)(iccRgb[startInd + 1] + ga);
            bb = (byte)(iccRgb[startInd + 2] + bb);

            startInd += Step;
        }

        l = (byte) rl;
        a = (byte) ga;
        b = (byte) bb;
    }
}
