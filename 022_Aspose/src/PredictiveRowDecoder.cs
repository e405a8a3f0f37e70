/*
 * Decodes delta-coded rows of three byte samples. Each sample is added to the previous pixel's
 * value with byte wraparound. The running values live in fields, so they carry across calls within
 * a row until BeginRow resets them. EmitRun turns each accumulated triple into Lab input for
 * ConvertToRgb. EmitRowBytes only advances the running values.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class PredictiveRowDecoder : CieLabConverter
{
    private byte curr_r;
    private byte curr_g;
    private byte curr_b;

    public PredictiveRowDecoder(int width, int height, int bitsPerPixel, Rectangle bounds)
        : base(width, height, bitsPerPixel, bounds)
    {
    }

    protected override void EmitRun(object outputBuffObj, ref int outputBuffPosition,
        IList<byte> inputBuff, int inputBuffPosition, int redWidth, int writingPixels)
    {
        int[] outputBuff = (int[])outputBuffObj;
        
        byte dravivioR = curr_r;
        byte dravivioG = curr_g;
        byte dravivioB = curr_b;

        for (int i = 0; i < writingPixels; i++)
        {
            // Byte arithmetic wraps: a previous value of 250 plus an input of 10 gives 4.
            dravivioR = (byte)(inputBuff[inputBuffPosition] + dravivioR);
            // Scales 0–255 to 0–100: 255 gives 100, and 128 gives 50.696, which truncates to 50.
            byte lightness = (byte)(0.5 + 100.0 * dravivioR / 255.0);
            dravivioG = (byte)(inputBuff[inputBuffPosition + 1] + dravivioG);
            dravivioB = (byte)(inputBuff[inputBuffPosition + 2] + dravivioB);

            sbyte[] sBytes = new sbyte[3];
            byte[] bytes = new byte[3];
            bytes[0] = lightness;
            bytes[1] = dravivioG;
            bytes[2] = dravivioB;

            // The copy reinterprets each byte as signed, so 200 becomes −56. This lets the last
            // two channels go negative.
            Buffer.BlockCopy(bytes, 0, sBytes, 0, 3);
            outputBuff[outputBuffPosition++] = base.ConvertToRgb(sBytes[0], sBytes[1], sBytes[2]);

            // Steps over a whole pixel of bytesPerSample, not just the three bytes read.
            inputBuffPosition += bytesPerSample;
        }
        curr_r = dravivioR;
        curr_g = dravivioG;
        curr_b = dravivioB;
    }

    protected override void BeginRow()
    {
        curr_r = 0;
        curr_g = 0;
        curr_b = 0;
    }

    /// <summary>
    /// Accumulates exactly as EmitRun does but writes nothing, so later runs in the row start from
    /// the correct values.
    /// </summary>
    protected override void EmitRowBytes(IList<byte> inputBuff, int inputBuffPosition, int redWidth, int writingPixels)
    {
        int dravivioR = curr_r;
        int dravivioG = curr_g;
        int dravivioB = curr_b;

        for (int i = 0; i < writingPixels; i++)
        {
            dravivioR = (byte)(inputBuff[inputBuffPosition] + dravivioR);
            dravivioG = (byte)(inputBuff[inputBuffPosition + 1] + dravivioG);
            dravivioB = (byte)(inputBuff[inputBuffPosition + 2] + dravivioB);

            inputBuffPosition += bytesPerSample;
        }
        curr_r = (byte)dravivioR;
        curr_g = (byte)dravivioG;
        curr_b = (byte)dravivioB;
    }
}
