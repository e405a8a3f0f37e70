/*
 * Collects several unrelated internal helpers. MarkerSeries maps a label and two colour values to
 * and from a CellFormat7 record. BinaryFieldMath does arithmetic on 163-bit binary-field elements
 * kept in three 64-bit words; products are formed in six words by MultiplyFull or SquareWords and
 * brought back to three by Reduce. PixelReader moves a bitmap's pixel rows to and from a byte
 * buffer through an in-memory BMP encoding. PathRenderer3 turns contour commands from the shape
 * settings into GDI+ paths scaled into the shape rectangle, then draws fill, outline and
 * transformed text. KeyStructure holds an algorithm, its parameters and key bits, and encodes them
 * as a DER sequence.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

/// <summary>
/// Pairs a label with two colour values; PrimaryBits maps to the record's bmip and SecondaryBits to
/// bmio in both directions.
/// </summary>
internal sealed class MarkerSeries
{
    internal String Label;
    internal CellColor PrimaryBits = new CellColor(false);
    internal CellColor SecondaryBits = new CellColor(false);

    /// <summary>
    /// Two nulls compare equal and one null unequal; otherwise a true anil result on either colour
    /// counts as a difference, and labels compare ordinally, with two null labels equal.
    /// </summary>
    internal static bool AreEqual(MarkerSeries a, MarkerSeries b)
    {
        if (a == null && b == null) return true;
        if (a == null || b == null) return false;
        if (a.PrimaryBits.anil(b.PrimaryBits)) return false;
        if (a.SecondaryBits.anil(b.SecondaryBits)) return false;
        if (!string.Equals(a.Label, b.Label)) return false;
        return true;
    }
    /// <summary>
    /// Copies both colours from the record; when a colour's anij check is true, its ARGB value is
    /// then set from bmjn or bmjp. The label is the record's bmjs value turned into text.
    /// </summary>
    internal static MarkerSeries FromRecord(CellFormat7 a)
    {
        MarkerSeries b = new MarkerSeries();
        b.SecondaryBits.anis(a.bmio);
        if (a.bmio.anij())
        {
            b.SecondaryBits.anii(ColorModel.Argb, a.bmjn());
        }
        b.PrimaryBits.anis(a.bmip);
        if (a.bmip.anij())
        {
            b.PrimaryBits.anii(ColorModel.Argb, a.bmjp());
        }

        b.Label = ColorCodec.LineStyleToText(a.bmjs());
        return b;
    }
    /// <summary>
    /// Writes back only what is set: a null or empty label leaves the record's pattern alone, and
    /// each colour is copied only when its anij check is false, in which case the matching
    /// BACKGROUND flag goes to bmjl and bmkb(true) is called.
    /// </summary>
    internal void SaveTo(CellFormat7 a)
    {
        if (Label != null && Label.Length > 0)
        {
            a.bmjm(ColorCodec.ParseFillPattern(Label));
        }
        if (!PrimaryBits.anij())
        {
            a.bmip.anis(PrimaryBits);
            a.bmjl(BorderFlags3.BACKGROUND_16);
            a.bmkb(true);
        }
        if (!SecondaryBits.anij())
        {
            a.bmio.anis(SecondaryBits);
            a.bmjl(BorderFlags3.BACKGROUND_17);
            a.bmkb(true);
        }
    }
}

/// <summary>
/// Arithmetic operations on elements of the binary field GF(2^163).
/// </summary>
internal sealed class BinaryFieldMath
{
    /// <summary>
    /// Constant that Unpack multiplies with the high halves of the converted words.
    /// </summary>
    private static readonly ulong[] RootFactors;
    /// <summary>
    /// Add a to b, so that e = a + b.
    /// </summary>
    public static void Add(ulong[] a, ulong[] b, ulong[] e)
    {
        // Elements are three 64-bit words, lowest bits first, with 35 bits used in word 2 (128 +
        // 35 = 163); in characteristic 2, addition is word-wise XOR and is also subtraction.
        e[0] = a[0] ^ b[0];
        e[1] = a[1] ^ b[1];
        e[2] = a[2] ^ b[2];
    }
    /// <summary>
    /// Same XOR over six-word unreduced values, which lets MultiplyAndAdd and SquareAndAdd
    /// accumulate before a single Reduce.
    /// </summary>
    public static void AddWide(ulong[] a, ulong[] b, ulong[] e)
    {
        e[0] = a[0] ^ b[0];
        e[1] = a[1] ^ b[1];
        e[2] = a[2] ^ b[2];
        e[3] = a[3] ^ b[3];
        e[4] = a[4] ^ b[4];
        e[5] = a[5] ^ b[5];
    }
    /// <summary>
    /// Sets the value to a + 1.
    /// </summary>
    public static void AddOne(ulong[] a, ulong[] b)
    {
        // Adding one flips only the constant term, bit 0 of word 0.
        b[0] = a[0] ^ 1;
        b[1] = a[1];
        b[2] = a[2];
    }
    private static void AddInPlace(ulong[] a, ulong[] b)
    {
        // In-place b += a; a is left unchanged.
        b[0] ^= a[0];
        b[1] ^= a[1];
        b[2] ^= a[2];
    }
    public static ulong[] RandomElement(BigNumber2 a)
    {
        // Field degree, passed with a to ShiftOps.yps, which produces the element.
        int m = 163;

        return ShiftOps.yps(m, a);
    }
    /// <summary>
    /// Computes the half-trace of a.
    /// </summary>
    public static void HalfTrace(ulong[] a, ulong[] b)
    {
        // tt is six-word scratch for unreduced squares. The loop runs for i = 1, 3, ..., 161, 81
        // passes, each mapping b to b^4 + a, so a starting value of a becomes a + a^4 + ... +
        // a^(4^81).
        ulong[] tt = ArrayOps3.qji();
        ArrayOps3.qjf(a, b);
        for (int i = 1; i < 163; i += 2)
        {
            SquareWords(b, tt);
            Reduce(tt, b);
            SquareWords(b, tt);
            Reduce(tt, b);
            AddInPlace(a, b);
        }
    }
    public static void Invert(ulong[] a, ulong[] b)
    {
        // Inputs for which qjg reports true throw InvalidOperationException before any arithmetic.
        if (ArrayOps3.qjg(a))
        {
            throw new InvalidOperationException();
        }

        // Computes b = a^(2^163 - 2), the inverse, since a nonzero element has a^(2^163 - 1) = 1.
        // After each Multiply t = a^(2^n - 2) with n = 3, 4, 7, 10, 19, 28, 55, 82; e.g. from n =
        // 4, t = a^14, three squarings give a^112 and the product is a^126 = a^(2^7 - 2). The last
        // step gives (2^82 - 2)*2^81 + 2^82 - 2 = 2^163 - 2.
        ulong[] t = ArrayOps3.qjh();
        ulong[] tt = ArrayOps3.qjh();
        Square(a, t);
        SquareRepeated(t, 1, tt);
        Multiply(t, tt, t);
        SquareRepeated(tt, 1, tt);
        Multiply(t, tt, t);
        SquareRepeated(t, 3, tt);
        Multiply(t, tt, t);
        SquareRepeated(tt, 3, tt);
        Multiply(t, tt, t);
        SquareRepeated(t, 9, tt);
        Multiply(t, tt, t);
        SquareRepeated(tt, 9, tt);
        Multiply(t, tt, t);
        SquareRepeated(t, 27, tt);
        Multiply(t, tt, t);
        SquareRepeated(tt, 27, tt);
        Multiply(t, tt, t);
        SquareRepeated(t, 81, tt);
        Multiply(t, tt, b);
    }
    /// <summary>
    /// Compute e = a * b.
    /// </summary>
    public static void Multiply(ulong[] a, ulong[] b, ulong[] e)
    {
        // A product of two 163-bit elements has degree up to 324 and fits the six-word scratch. e
        // may be the same array as a or b, because MultiplyFull writes only to tt and Reduce reads
        // all words before writing.
        ulong[] tt = ArrayOps3.qji();
        MultiplyFull(a, b, tt);
        Reduce(tt, e);
    }

    public static void MultiplyAndAdd(ulong[] a, ulong[] b, ulong[] e)
    {
        // Unlike Multiply, XORs the unreduced product into the six-word accumulator e, so several
        // products can be summed and reduced once.
        ulong[] tt = ArrayOps3.qji();
        MultiplyFull(a, b, tt);
        AddWide(e, tt, e);
    }

    public static void Reduce(ulong[] a, ulong[] b)
    {
        // Reduces modulo x^163 + x^7 + x^6 + x^3 + 1, as the shifts show: a bit at position 163 +
        // j folds onto j, j + 3, j + 6 and j + 7. Words 5, 4 and 3 are folded top down, so bits
        // pushed into a lower word are folded again by the next step.
        ulong a0 = a[0];
        ulong a1 = a[1];
        ulong a2 = a[2];
        ulong a3 = a[3];
        ulong a4 = a[4];
        ulong a5 = a[5];

        a2 ^= (a5 << 29) ^ (a5 << 32) ^ (a5 << 35) ^ (a5 << 36);
        a3 ^= (a5 >> 35) ^ (a5 >> 32) ^ (a5 >> 29) ^ (a5 >> 28);

        a1 ^= (a4 << 29) ^ (a4 << 32) ^ (a4 << 35) ^ (a4 << 36);
        a2 ^= (a4 >> 35) ^ (a4 >> 32) ^ (a4 >> 29) ^ (a4 >> 28);

        a0 ^= (a3 << 29) ^ (a3 << 32) ^ (a3 << 35) ^ (a3 << 36);
        a1 ^= (a3 >> 35) ^ (a3 >> 32) ^ (a3 >> 29) ^ (a3 >> 28);

        // After the folds, word 2 still holds bits 163 and up in its top 29 bits; t0 takes them
        // and folds them into word 0, and the mask keeps 35 bits. Example: with only bit 163 set,
        // t0 = 1 and b[0] gets bits 0, 3, 6 and 7.
        ulong t0 = a2 >> 35;
        b[0] = a0 ^ t0 ^ (t0 << 3) ^ (t0 << 6) ^ (t0 << 7);
        b[1] = a1;
        b[2] = a2 & 0x7FFFFFFFF;
    }
    /// <summary>
    /// Reduces the top bits of the element stored at offset b.
    /// </summary>
    public static void ReduceTop(ulong[] a, int b)
    {
        // The final step of Reduce, done in place on the three words starting at index b, for
        // values whose only excess lies above bit 163 of that group.
        ulong t = a[b + 2];
        ulong i = t >> 35;
        a[b] ^= i ^ (i << 3) ^ (i << 6) ^ (i << 7);
        a[b + 2] = t & 0x7FFFFFFFF;
    }
    public static void Unpack(ulong[] a, ulong[] b)
    {
        // aiea is applied to each word; the low 32 bits of the results for words 0 and 1 form u0
        // and the high 32 bits form z[0], and word 2 splits the same way into u1 and z[1]. The
        // result is z times RootFactors, plus u0 and u1 in the low words.
        ulong s = WordConverter.aiea(a[0]);
        ulong t = WordConverter.aiea(a[1]);
        ulong u0 = (s & 0xFFFFFFFFUL) | (t << 32);
        ulong[] z = ArrayOps3.qjh();
        z[0] = (s >> 32) | (t & 0xFFFFFFFF00000000UL);
        s = WordConverter.aiea(a[2]);
        ulong u1 = s & 0xFFFFFFFFUL;
        z[1] = s >> 32;
        Multiply(z, RootFactors, b);
        b[0] ^= u0;
        b[1] ^= u1;
    }
    /// <summary>
    /// Compute b = a^2.
    /// </summary>
    public static void Square(ulong[] a, ulong[] b)
    {
        // SquareWords fills the six-word scratch from the three input words, and Reduce brings it
        // back to three.
        ulong[] tt = ArrayOps3.qji();
        SquareWords(a, tt);
        Reduce(tt, b);
    }
    public static void SquareAndAdd(ulong[] a, ulong[] b)
    {
        // Keeps the square unreduced and XORs it into the six-word b.
        ulong[] tt = ArrayOps3.qji();
        SquareWords(a, tt);
        AddWide(b, tt, b);
    }
    /// <summary>
    /// Compute e = a^(2^b), b>0.
    /// </summary>
    public static void SquareRepeated(ulong[] a, int b, ulong[] e)
    {
        // The first squaring happens before the loop, so b = 1 squares once, b = 3 three times,
        // and b of zero or less still squares once; e may be the same array as a.
        ulong[] tt = ArrayOps3.qji();
        SquareWords(a, tt);
        Reduce(tt, e);
        while (--b > 0)
        {
            SquareWords(e, tt);
            Reduce(tt, e);
        }
    }
    /// <summary>
    /// Return the trace value.
    /// </summary>
    /// <param name="a">Field element</param>
    /// <returns>The trace value</returns>
    public static uint GetLowBit(ulong[] a)
    {
        ulong[] t = a;
        // XOR of bit 0 of word 0 and bit 29 of word 2 (field bit 157), masked to 0 or 1.
        return (uint)(t[0] ^ (t[2] >> 29)) & 1;
    }
    protected static void Compact(ulong[] a)
    {
        // Repacks six words whose contents start at bit offsets 0, 55, 110, 165, 220 and 275 into
        // contiguous 64-bit words; e.g. word 1's low 9 bits complete word 0 through x1 << 55, and
        // the rest shift down by 9.
        ulong x0 = a[0], x1 = a[1], x2 = a[2], x3 = a[3], x4 = a[4], x5 = a[5];

        a[0] = x0 ^ (x1 << 55);
        a[1] = (x1 >> 9) ^ (x2 << 46);
        a[2] = (x2 >> 18) ^ (x3 << 37);
        a[3] = (x3 >> 27) ^ (x4 << 28);
        a[4] = (x4 >> 36) ^ (x5 << 19);
        a[5] = x5 >> 45;
    }
    /// <summary>
    /// Multiplication operation over GF(2) polynomial.
    /// </summary>
    protected static void MultiplyFull(ulong[] x, ulong[] y, ulong[] z)
    {
        ulong c0;
        ulong c1;
        ulong c2;

        ulong x00 = x[0];
        ulong x10 = x[1];
        ulong x20 = x[2];

        // Each operand is split into limbs at bits 0, 55 and 110: two 55-bit limbs and a 53-bit
        // top limb.
        x20 = (x10 >> 46) ^ (x20 << 18);
        x10 = ((x00 >> 55) ^ (x10 << 9)) & 0X7FFFFFFFFFFFFFUL;
        x00 &= 0x7FFFFFFFFFFFFFUL;

        ulong y0 = y[0];
        ulong y1 = y[1];
        ulong y2 = y[2];

        y2 = (y1 >> 46) ^ (y2 << 18);
        y1 = ((y0 >> 55) ^ (y1 << 9)) & 0X7FFFFFFFFFFFFFUL;
        y0 &= 0x7FFFFFFFFFFFFFUL;

        // v holds five two-word limb products at offsets 0, 2, 4, 6 and 8: low limbs, top limbs,
        // sums of all three limbs, and two more with limbs weighted by shifts of 1 and 2 bits; the
        // rest combines them into the six-word result.
        ulong[] v = new ulong[10];
        MultiplyWindowed(x00, y0, v, 0);
        MultiplyWindowed(x20, y2, v, 2);

        ulong w_18_0_0 = x00 ^ x10 ^ x20;
        ulong w_36_19_0 = y0 ^ y1 ^ y2;
        MultiplyWindowed(w_18_0_0, w_36_19_0, v, 4);

        ulong x_19_18_1 = (x10 << 1) ^ (x20 << 2);
        ulong x_38_37_0 = (y1 << 1) ^ (y2 << 2);
        MultiplyWindowed(x00 ^ x_19_18_1, y0 ^ x_38_37_0, v, 6);
        MultiplyWindowed(w_18_0_0 ^ x_19_18_1, w_36_19_0 ^ x_38_37_0, v, 8);
        ulong v67 = v[6] ^ v[8];
        ulong v78 = v[7] ^ v[9];

        ulong v0 = v[0], v1 = v[1], v2 = v[2], v3 = v[3], v5 = v[5];
        ulong v4 = v[4];
        ulong w3 = v67 << 1 ^ v[6];
        ulong w4 = v67 ^ v78 << 1 ^ v[7];
        ulong w5 = v78;
        ulong s1 = v1 ^ v0 ^ v4;
        ulong s2 = v1 ^ v5;
        c0 = v0 ^ w3 ^ ((v2 << 4) ^ (v2 << 1));
        c1 = s1 ^ w4 ^ ((v3 << 4) ^ (v3 << 1));
        c2 = s2 ^ w5;

        // Normalises to 55-bit limbs, carrying overflow into the next limb.
        c1 ^= c0 >> 55; c0 &= 0x7FFFFFFFFFFFFFUL;
        c2 ^= c1 >> 55; c1 &= 0x7FFFFFFFFFFFFFUL;

        // Shifts the three-limb value right one bit, moving each limb's low bit into bit 54 of the
        // limb below.
        c0 = (c0 >> 1) ^ ((c1 & 1) << 54); c1 = (c1 >> 1) ^ ((c2 & 1) << 54); c2 >>= 1;

        // The doubling shift-XOR chain turns each bit of c0 into the XOR of itself and all lower
        // bits; the mask drops bits past 54, and bit 54 carries into c1 before c1 gets the same
        // treatment, then likewise into c2.
        c0 ^= c0 << 1;
        c0 ^= c0 << 2;
        c0 ^= c0 << 4;
        c0 ^= c0 << 8;
        c0 ^= c0 << 16;
        c0 ^= c0 << 32;
        c0 &= 0x7FFFFFFFFFFFFFUL;

        c1 ^= c0 >> 54;
        c1 ^= c1 << 1;
        c1 ^= c1 << 2;
        c1 ^= c1 << 4;
        c1 ^= c1 << 8;
        c1 ^= c1 << 16;
        c1 ^= c1 << 32;
        c1 &= 0x7FFFFFFFFFFFFFUL;

        c2 ^= c1 >> 54;
        c2 ^= c2 << 1;
        c2 ^= c2 << 2;
        c2 ^= c2 << 4;
        c2 ^= c2 << 8;
        c2 ^= c2 << 16;
        c2 ^= c2 << 32;

        // Places the pieces at 55-bit limb positions; Compact then packs them into plain words.
        z[0] = v0;
        z[1] = s1 ^ c0 ^ v2;
        z[2] = s2 ^ c1 ^ c0 ^ v3;
        z[3] = c2 ^ c1;
        z[4] = c2 ^ v2;
        z[5] = v3;
        Compact(z);
    }
    protected static void MultiplyWindowed(ulong a, ulong b, ulong[] e, int g)
    {
        // tt[i] is the carry-less product of the 3-bit value i with b, e.g. tt[5] = (b << 2) ^ b.
        ulong[] tt = new ulong[8];
        tt[1] = b;
        tt[2] = tt[1] << 1;
        tt[3] = tt[2] ^ b;
        tt[4] = tt[2] << 1;
        tt[5] = tt[4] ^ b;
        tt[6] = tt[3] << 1;
        tt[7] = tt[6] ^ b;

        uint u = (uint)a;
        int k = 47;
        ulong c0, c1;

        c1 = 0;
        // Bits 0 and 1 of a come from this lookup; the loop then takes nine bits per pass at k =
        // 47, 38, 29, 20, 11 and 2, three 3-bit windows each, reaching bit 55, enough for the
        // 55-bit limbs MultiplyFull passes in.
        c0 = tt[u & 3];

        do
        {
            u = (uint)(a >> k);
            ulong til = (tt[u & 7] ^ (tt[(int)(u >> 3) & 7] << 3) ^ (tt[(int)(u >> 6) & 7] << 6));
            // -k is negative, and C# masks a ulong shift count to its low six bits, so til >> -k
            // shifts by 64 - k and keeps the bits that overflow c0.
            c0 ^= til << k; c1 ^= til >> -k;
        } while ((k -= 9) > 0);

        // clear the value in 55-63
        e[g] = c0 & 0X7FFFFFFFFFFFFFUL;
        // save the carry
        e[g + 1] = (c0 >> 55) ^ (c1 << 9);
    }
    protected static void SquareWords(ulong[] a, ulong[] b)
    {
        // Each input word goes to WordConverter.aidz with an output offset of 0, 2 or 4, filling
        // the six words Reduce expects.
        WordConverter.aidz(a[0], b, 0);
        WordConverter.aidz(a[1], b, 2);
        WordConverter.aidz(a[2], b, 4);
    }
}
/// <summary>
/// Utility class, reads the pixel rows of a bitmap into a byte buffer and writes a byte buffer back into a bitmap.
/// </summary>
internal sealed class PixelReader
{
    /// <summary>
    /// Saves the bitmap as BMP into memory and reads the file header: after the two signature bytes
    /// comes the file size x, then four reserved bytes, then the pixel data offset v, so the pixel
    /// array is the x - v bytes from v.
    /// </summary>
    internal static void ExtractPixels(Bitmap a, out byte[] b, out int e)
    {
        BinaryReader g;
        MemoryStream r = new MemoryStream();
        a.Save(r, ImageFormat.Bmp);
        r.Position = 0;
        g = new BinaryReader(r);
        g.ReadBytes((int)(2));                        // Skip past first two bytes of BITMAPFILEHEADER
        int t, v;
        int x = g.ReadInt32();
        g.ReadBytes((int)(4));
        v = g.ReadInt32();

        // Steps over the info header fields; their values are unused because the position is set
        // directly afterwards.
        g.ReadInt32();
        g.ReadInt32();
        g.ReadInt32();
        g.ReadInt16();
        g.ReadInt16();
        g.ReadInt32();
        g.ReadInt32();
        g.ReadInt32();
        g.ReadInt32();
        g.ReadInt32();
        g.ReadInt32();
        r.Position = v;             // Starting position of image data
        b = new byte[x - v];

        // e is the padded row stride, total data divided by height; e.g. three 24-bit pixels take
        // 9 bytes, stored as 12.
        e = b.Length / a.Height;    // Compute the real length of each row in data

        // BMP rows are stored bottom-up, so the first row read fills the last slot and b ends up
        // top row first.
        for (t = a.Height - 1; t >= 0; t--)
        {
            r.Read(b, t * e, e);
        }
        g.Close();
        r.Close();
        r = null;
    }

    internal static Bitmap ReplacePixels(Bitmap a, byte[] b)
    {
        MemoryStream e = new MemoryStream();
        a.Save(e, ImageFormat.Bmp);
        e.Position = 0;
        BinaryReader v = new BinaryReader(e);
        v.ReadBytes(2); // Skip past first two bytes of BITMAPFILEHEADER
        int x = v.ReadInt32();

        v.ReadBytes(4);
        int g = v.ReadInt32();
        // The row length comes from the buffer, so b needs the layout ExtractPixels produces for a
        // bitmap of the same size and pixel format.
        int r = b.Length / a.Height;

        e.Position = g; // Starting position of image data
        // Writes rows back bottom-up over the BMP data, the reverse of ExtractPixels, and decodes
        // a new Bitmap from the edited stream, which stays open as GDI+ requires.
        for (int t = a.Height - 1; t >= 0; t--)
        {
            e.Write(b, t * r, r);
        }
        e.Position = 0;
        return new Bitmap(e);
    }
}
internal sealed class PathRenderer3 : ShapeBase3
{
    internal GraphicsPath[] BuildPaths()
    {
        RectangleF rect1 = ShapeSettings.bfmi();
        RectangleF rectSlop = new RectangleF(rect1.X, rect1.Y, rect1.Width, rect1.Height);
        // Returns null when there is no contour list; Draw checks for that.
        if (ShapeSettings.bflf() == null) return null;

        EntryList6 ue = ShapeSettings.bflf();
        int count = ue.GetItems().Count;
        GraphicsPath[] gpath = new GraphicsPath[count];

        float width;
        float height;
        float x0 = 0, y0 = 0, x1 = 0, y1 = 0, x2 = 0, y2 = 0, x3 = 0, y3 = 0, lastx = 0, lasty = 0;
        float cw, ch;
        int rectX = (int)rectSlop.X;
        int rectY = (int)rectSlop.Y;
        int rectWidth = (int)rectSlop.Width;
        int rectHeight = (int)rectSlop.Height;
        float scaleX = 0, scaleY = 0;
        // One GraphicsPath per contour. The current point x1, y1 lives outside the loop, so a
        // contour not starting with MoveTo continues from where the last one ended.
        for (int i = 0; i < count; i++)
        {
            width = (int)((Contour)ue.GetItems()[i]).vrh();
            height = (int)((Contour)ue.GetItems()[i]).vrg();
            // Sizes are truncated to whole numbers. A zero size uses a fixed factor from 1/72 and
            // UnitConverter3 values; otherwise the contour stretches to the rectangle, e.g. width
            // 100 in a 200-wide rectangle gives scaleX = 2, and x = 30 maps to 60 + rectX.
            if (width == 0)
            {
                scaleX = 1f / 72 * UnitConverter3.msv() / UnitConverter3.msu;
            }
            else
            {
                scaleX = rectWidth / width;
            }
            if (height == 0)
            {
                scaleY = 1f / 72 * UnitConverter3.msv() / UnitConverter3.msu;
            }
            else
            {
                scaleY = rectHeight / height;
            }
            GraphicsPath gPath = new GraphicsPath();
            foreach (ExtensionState aePath in ((Contour)ue.GetItems()[i]).vrf())
            {
                // A command carries up to four points; any other count leaves all four at (0, 0).
                PointF[] ptsTmp = new PointF[4];
                int numTmp = aePath.GetItems().Count;
                if (aePath.GetItems().Count == 1)
                {
                    ptsTmp[0] = (PointF)aePath.GetItems()[0];
                }
                else if (aePath.GetItems().Count == 2)
                {
                    ptsTmp[0] = (PointF)aePath.GetItems()[0];
                    ptsTmp[1] = (PointF)aePath.GetItems()[1];
                }
                else if (aePath.GetItems().Count == 3)
                {
                    ptsTmp[0] = (PointF)aePath.GetItems()[0];
                    ptsTmp[1] = (PointF)aePath.GetItems()[1];
                    ptsTmp[2] = (PointF)aePath.GetItems()[2];
                }
                else if (aePath.GetItems().Count == 4)
                {
                    ptsTmp[0] = (PointF)aePath.GetItems()[0];
                    ptsTmp[1] = (PointF)aePath.GetItems()[1];
                    ptsTmp[2] = (PointF)aePath.GetItems()[2];
                    ptsTmp[3] = (PointF)aePath.GetItems()[3];
                }
                PathCommandKind type = aePath.GetContext();
                switch (type)
                {
                    case PathCommandKind.LineTo:
                        x0 = Scale(ptsTmp[1].X, scaleX) + rectX;
                        y0 = Scale(ptsTmp[1].Y, scaleY) + rectY;
                        gPath.AddLine(x1, y1, x0, y0);
                        x1 = x0;
                        y1 = y0;
                        break;
                    // Points 1 and 2 are control points and point 3 the end, each scaled and
                    // offset into the rectangle.
                    case PathCommandKind.CubicBezierTo:
                        x0 = Scale(ptsTmp[1].X, scaleX) + rectX;
                        y0 = Scale(ptsTmp[1].Y, scaleY) + rectY;
                        cw = Scale(ptsTmp[2].X, scaleX) + rectX;
                        ch = Scale(ptsTmp[2].Y, scaleY) + rectY;
                        lastx = Scale(ptsTmp[3].X, scaleX) + rectX;
                        lasty = Scale(ptsTmp[3].Y, scaleY) + rectY;
                        gPath.AddBezier(x1, y1, x0, y0, cw, ch, lastx, lasty);
                        x1 = lastx;
                        y1 = lasty;
                        break;
                    // Starts a new figure at point 0 without adding a segment.
                    case PathCommandKind.MoveTo:
                        gPath.StartFigure();
                        x1 = Scale(ptsTmp[0].X, scaleX) + rectX;
                        y1 = Scale(ptsTmp[0].Y, scaleY) + rectY;
                        break;
                    case PathCommandKind.Close:
                        gPath.CloseFigure();
                        break;
                    // Quadratic curves add nothing and leave the current point unchanged.
                    case PathCommandKind.QuadBezierTo:
                        break;
                    case PathCommandKind.ArcTo:
                        // Point 1 holds the radii, scaled but not offset since they are sizes;
                        // point 2 holds start and sweep angles in degrees, unscaled. A zero sweep
                        // becomes 0.1, and the new current point is read back from the path.
                        x0 = Scale(ptsTmp[1].X, scaleX);
                        y0 = Scale(ptsTmp[1].Y, scaleY);
                        cw = ptsTmp[2].X;
                        ch = ptsTmp[2].Y;
                        if (ch == 0) ch = 0.1f;
                        PointF ptTmp = GetArcOrigin(x1, y1, x0, y0, cw);
                        gPath.AddArc(ptTmp.X, ptTmp.Y, x0 * 2, y0 * 2, cw, ch);
                        PointF ptTmpLast = gPath.GetLastPoint();
                        x1 = ptTmpLast.X;
                        y1 = ptTmpLast.Y;
                        break;
                    default:
                        break;
                }
            }
            gpath[i] = gPath;
        }
        return gpath;
    }

    private float Scale(float value, float scale)
    {
        return value * scale;
    }

    /// <summary>
    /// Returns the top-left corner of the bounding box of an ellipse with radii rx and ry on which
    /// (x, y) lies at angle rotaAngle degrees, as AddArc needs. E.g. x = 100, y = 50, rx = 20, ry =
    /// 10 at angle 0 give centre (80, 50) and corner (60, 40).
    /// </summary>
    private PointF GetArcOrigin(float x, float y, float rx, float ry, float rotaAngle)
    {
        double cx = 0;
        double cy = 0;
        double rotaAngleTmp;
        double xTmp = 0;
        double mid = 0;
        double tmp1, tmp2, tmp1E, tmp2E;
        double derta = 1E-10;
        double k;

        // The % results keep the sign of rotaAngle, so 90 and -270 land together, as do -90 and
        // 270.
        rotaAngleTmp = rotaAngle % 180;
        if (0 == rotaAngleTmp)
        {
            rotaAngleTmp = rotaAngle % 360;
            if (0 == rotaAngleTmp)
            {
                cx = x - rx;
                cy = y;
            }
            else
            {
                cx = x + rx;
                cy = y;
            }
        }
        else
        {
            rotaAngleTmp = rotaAngle % 360;
            if (90 == rotaAngleTmp || -270 == rotaAngleTmp)
            {
                cx = x;
                cy = y - ry;
            }
            else if (-90 == rotaAngleTmp || 270 == rotaAngleTmp)
            {
                cx = x;
                cy = y + ry;
            }
            else
            {
                // General angle: the line through (x, y) with slope k = tan(angle) meets the
                // ellipse at horizontal offset xTmp from the centre; the candidate centres lie on
                // that line at x - xTmp and x + xTmp, and comparing cos(angle) with the direction
                // cosine picks one within tolerance derta.
                rotaAngleTmp = rotaAngle / 180 * Math.PI;
                k = Math.Tan(rotaAngleTmp);
                xTmp = rx * ry / Math.Sqrt(ry * ry + rx * rx * k * k);
                tmp1 = x - xTmp;     //缩小 
                tmp1E = y - k * (x - tmp1);
                tmp2 = x + xTmp;     //放大
                tmp2E = y - k * (x - tmp2);

                double dist1 = Math.Sqrt((x - tmp1) * (x - tmp1) + (y - tmp1E) * (y - tmp1E));
                double cos = Math.Cos(rotaAngleTmp);
                double cos1 = (x - tmp2) / dist1;
                mid = cos - cos1;

                if (mid < derta && mid > -derta)
                {
                    cx = tmp2;
                    cy = tmp2E;
                }
                else
                {
                    cx = tmp1;
                    cy = tmp1E;
                }
            }
        }
        // Subtracting the radii turns the centre into the corner.
        return new PointF { X = (float)(cx - rx), Y = (float)(cy - ry) };
    }

    /// <summary>
    /// Fills and outlines each path inside a saved graphics state with antialiasing on; the brush
    /// is laid out over the whole shape rectangle, not each path.
    /// </summary>
    internal override void Draw()
    {
        GraphicsPath[] gPath = BuildPaths();
        if (gPath == null) return;
        int num = gPath.Length;
        if (num > 0)
        {
            RectangleF tmpRect = ShapeSettings.bfmi();
            RectangleF rect = new RectangleF(tmpRect.X, tmpRect.Y, tmpRect.Width,
                tmpRect.Height);
            GraphicsState gsTmp = GraphicsCanvas.lpx();
            GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
            GraphicsPath gPathTmp = new GraphicsPath();
            gPathTmp.AddRectangle(rect);

            Brush bhBrush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), gPathTmp);
            OutlinePen loPen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
            for (int i = 0; i < num; i++)
            {
                // xgr or bcjx being true skips the fill or the outline.
                if (!ShapeSettings.bfmj().xgr())
                {
                    GraphicsCanvas.lpn(bhBrush, gPath[i]);
                }
                if (!ShapeSettings.bfmk().bcjx())
                {
                    GraphicsCanvas.lpn(loPen, gPath[i]);
                }
            }
            // Text goes on after all paths so it sits on top; the state is restored before the
            // brush and paths are disposed.
            DrawText(ShapeSettings.bfmi());
            GraphicsCanvas.lpn(gsTmp);
            bhBrush.Dispose();
            gPathTmp.Dispose();
            foreach (GraphicsPath p in gPath) p.Dispose();
        }
    }

    /// <summary>
    /// Builds a transform about the rectangle centre. Matrix calls prepend by default, so points
    /// are first moved by minus the centre, then scaled by x and y, rotated and moved back; e.g.
    /// centre (150, 100) with x = -1 maps (170, 100) to (130, 100).
    /// </summary>
    internal override void DrawText(RectangleF a)
    {
        float x = 1, y = 1;
        GraphicsState gsTmp = GraphicsCanvas.lpx();
        float centerX = a.X + a.Width / 2, centerY = a.Y + a.Height / 2;
        x = 1; y = 1;
        double rotaAngle = 0;
        if (flipApplied)
        {
            if (ShapeSettings.bfki.alcw()) x = -x;
            if (ShapeSettings.bfki.alcx())
            {
                y = -y;
                x = -x;
                y = -y;
            }
        }
        rotaAngle = rotaAngle % (360);
        Matrix rotater = new Matrix();
        rotater.Translate(ExportHelper.PassThroughFloat(centerX), ExportHelper.PassThroughFloat(centerY));
        rotater.Rotate(-(float)(rotaAngle));
        Matrix order = new Matrix(x, 0, 0, y, 0, 0);
        rotater.Multiply(order, MatrixOrder.Prepend);
        rotater.Translate(-ExportHelper.PassThroughFloat(centerX), -ExportHelper.PassThroughFloat(centerY));
        GraphicsCanvas.lpn(rotater);
        // When ahyq is true, a second matrix from MatrixFactory, built around the same centre, is
        // applied as well.
        if (ShapeSettings.bfki.aldq().axrj().ahyq())
        {
            Matrix matrix = MatrixFactory.ayzz(ShapeSettings.bfki.aldq().axrj().ahzo(), ShapeSettings.bfki.aldq().axrj().ahzp(),
            ShapeSettings.bfki.aldq().axrj().ahzq(), new PointF(centerX, centerY));
            GraphicsCanvas.lpn(matrix);
        }
        base.DrawText(a);

        // Restoring the saved state undoes both transforms for later drawing.
        GraphicsCanvas.lpn(gsTmp);
    }
}

/// <summary>
/// Holds an algorithm identifier, its parameters and the key bits.
/// </summary>
internal class KeyStructure : SerializableBase
{
    /// <summary>
    /// Fields in the order GetIdentity encodes them.
    /// </summary>
    protected ElementGroup2 Algorithm;
    protected Algorithm Parameters;
    protected DerBitString KeyData;

    public KeyStructure(ElementGroup2 a, Algorithm b, DerBitString e)
    {
        Algorithm = a;
        Parameters = b;
        KeyData = e;
    }
    [Obsolete("Use 'GetInstance' instead")]
    public KeyStructure(ElementSet a)
    {
        // Needs exactly three elements, in order algorithm, parameters, key bits; any other count
        // throws ArgumentException.
        if (a.Count() != 3)
            throw new ArgumentException("Bad sequence size: " + a.Count(),
                "seq");

        Algorithm = ElementGroup2.FromObject(a[0]);
        Parameters = global::Algorithm.CreateFromObject(a[1]);
        KeyData = DerBitString.FromObject(a[2]);
    }
    public static KeyStructure FromObject(object a)
    {
        // Existing instances return as is and null gives null; anything else is cast to
        // ElementSet, which throws InvalidCastException if it is not one.
        if (a is KeyStructure)
        {
            return (KeyStructure)a;
        }
        if (a != null)
        {
            return new KeyStructure((ElementSet)a);
        }
        return null;
    }
    public ElementGroup2 GetAlgorithm()
    {
        return Algorithm;
    }

    public Algorithm GetParameters()
    {
        return Parameters;
    }
    public DerBitString GetPublicKey()
    {
        return KeyData;
    }
    public byte[] GetKeyBytes()
    {
        return KeyData.GetBytesStrict();
    }
    public override Asn1Object GetIdentity()
    {
        // Encodes the three parts as a DER sequence in field order: algorithm, parameters, key
        // data.
        SerializableBase[] v = new SerializableBase[]{
            this.Algorithm,
            this.Parameters,
            this.KeyData
        };
        DerSequence t = new DerSequence(v);
        return t;
    }
}
