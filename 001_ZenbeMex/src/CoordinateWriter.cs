/*
 * Writes text, hex bytes and point coordinates through the FloatFormatter base built from the
 * context's celp() result, using the same context to pick each coordinate's digit count.
 */
using System;
using System.Drawing;

internal sealed class CoordinateWriter : FloatFormatter
{
    private readonly DocumentContext4 context;

    public CoordinateWriter(DocumentContext4 context)
      : base(context.celp())
    {
        this.context = context;
    }

    public void WriteText(string text) => this.ayfk(text);

    public void WriteLine(string text)
    {
        this.WriteText(text);
        this.ayfz();
    }

    public void WriteFormattedTwo(string format, string arg) => this.WriteLine(string.Format(format, (object)arg));

    public void WriteFormattedThree(string format, string arg1, string arg2) => this.WriteLine(string.Format(format, (object)arg1, (object)arg2));

    public void WriteTextLine(string text)
    {
        this.WriteText(text);
        this.ayga();
    }

    public void WriteLineFormatted(string format, string arg) => this.WriteTextLine(string.Format(format, (object)arg));

    public void WriteByte(byte value) => this.ayfk(new string(TextUtilities.ByteToHexChars(value)));

    /// <summary>
    /// Digits default to 8 per axis; when the context flag is set, each axis uses its scale
    /// component instead.
    /// </summary>
    public void WritePoint(PointF point)
    {
        int digits1 = 8;
        int digits2 = 8;
        if (this.context.dibz().errj().clpb())
        {
            PointF scale = this.GetScale();
            digits1 = GetDigitCount(scale.X);
            digits2 = GetDigitCount(scale.Y);
        }
        this.ayfh(point.X, digits1);
        this.ayfz();
        this.ayfh(point.Y, digits2);
    }

    /// <summary>
    /// Two plus the rounded log10 magnitude, clamped to 0..8: scale 100 gives 4, 1 gives 2, 0.01
    /// gives 0, 1e7 gives 8.
    /// </summary>
    private static int GetDigitCount(float value) => Math.Min(Math.Max(2 + (int)Math.Round(Math.Log10((double)Math.Abs(value))), 0), 8);

    private PointF GetScale()
    {
        // Only entries 0 and 1 are read.
        float[] scale = this.context.csao().exps().efuf().cdox();
        return new PointF(scale[0], scale[1]);
    }
}
