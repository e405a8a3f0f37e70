/*
 * Holds three independent helpers. SeriesRootSolver finds the rate r at which a[b] + a[b+1]/(1+r)
 * + a[b+2]/(1+r)^2 + ... sums to zero. SolveRate picks a sequence of start points and hands each
 * one to TryRefineRoot, which drives the inherited search and keeps the best root found so far in
 * the inherited root, rootError and hasRoot members across calls. ResultRecordBuilder packs font
 * height, colour and style bits into a fixed payload. SignatureCodec turns structured table
 * references into a binary entry and back: EncodeSymbolEntry and EncodeNamedEntry write entries,
 * while DescribeEntry, ReadEntryRange, GetEntryLength and IsMatchingEntry read them. Entries for
 * other workbooks carry extra data after the main bytes, which DescribeEntry walks with a shared
 * offset and GetEntryLength measures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.Drawing;

/// <summary>
/// Finds the rate at which a series of discounted values sums to zero.
/// </summary>
internal sealed class SeriesRootSolver : FunctionBase2
{
    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="coefficients">Series values.</param>
    /// <param name="from">The start index in the series.</param>
    /// <param name="to">The end index in the series.</param>
    public SeriesRootSolver(double[] coefficients, int from, int to)
    {
        // The array reference is kept as given. Evaluate reads _coefficients[_from] through
        // _coefficients[_to - 1], so _to is exclusive and _from must be a valid index.
        _coefficients = coefficients;
        _from = from;
        _to = to;
    }

    /// <summary>
    /// Checks whether the value is a root with a positive step.
    /// </summary>
    protected override bool TestPositiveRoot(double x, double tolerance)
    {
        // Both root tests run the same check: x must lie in the domain and |Evaluate(x)| must be
        // below the tolerance. The step direction plays no part.
        if (!IsInDomain(x))
            return false;
        return Math.Abs(Evaluate(x)) < tolerance;
    }

    /// <summary>
    /// Checks whether the value is a root with a negative step.
    /// </summary>
    protected override bool TestNegativeRoot(double x, double tolerance)
    {
        // Same test as TestPositiveRoot.
        if (!IsInDomain(x))
            return false;
        return Math.Abs(Evaluate(x)) < tolerance;
    }

    /// <summary>
    /// Checks whether the value lies in the range the series can be evaluated in.
    /// </summary>
    protected override bool IsInDomain(double x)
    {
        // The !(x > 0.0) form also rejects NaN. SolveRate uses x as 1 + rate, so the accepted
        // range 0 < x < 100000 means rates strictly between -1 and 99999.
        if (!(x > 0.0))
            return false;
        return x < 100000.0;
    }

    /// <summary>
    /// Calculates the rate from a range of the series.
    /// </summary>
    /// <param name="a">Series values.</param>
    /// <param name="b">The start index of the series.</param>
    /// <param name="e">The end index of the series.</param>
    /// <param name="g">The first guess.</param>
    /// <returns>The rate, or an error value if none was found.</returns>
    internal static Cell2 SolveRate(double[] a, int b, int e, double g)
    {
        // The solver works in x = 1 + rate, so every start point is a rate plus 1.0 and every
        // result is f.root - 1.0.
        double delta;
        SeriesRootSolver f;
        double fc, cobase, coamp;
        int i;
        bool hassig = false;
        fc = 0.0; coamp = 0.0;
        // Scans the range [b, e). fc is the plain sum, coamp is the total size of the negative
        // values, and hassig records whether any value is positive. For {-100, 60, 60} this gives
        // fc = 20, coamp = 100 and hassig = true.
        for (i = b; i < e; i++)
        {
            delta = a[i];
            fc += delta;
            if (delta < 0.0)
                coamp -= delta;
            else if (!hassig && delta > 0.0)
                hassig = true;
        }
        // A zero needs a sign change, so a range with no positive value or no negative value gives
        // NumberInvalid. This also rules out ranges of fewer than two values, which keeps the
        // later division by e - b - 1 nonzero.
        if (!hassig || !(coamp > 0.0))
            return ErrorValue.NumberInvalid;
        // At x = 1 the series equals its plain sum, so a sum within 1e-7 of zero means the rate is
        // zero.
        if (Math.Abs(fc) <= 0.0000001)
            return NumberValue.Zero;
        // The solver evaluates the range [b, e) with a[b] as the constant term.
        f = new SeriesRootSolver(a, b, e);
        // The first attempt starts from the caller's guess g.
        if (f.TryRefineRoot(g + 1.0, 0.0000001, 60))
        {
            return new NumberValue(f.root - 1.0);
        }
        // Builds a rough rate estimate: the sum divided by the negative total, spread over the e -
        // b - 1 periods. For {-100, 60, 60}: 20 / 100 / 2 = 0.1.
        fc /= coamp;
        fc /= (e - b - 1);
        if (f.TryRefineRoot(fc + 1.0, 0.0000001, 60))
        {
            return new NumberValue(f.root - 1.0);
        }
        // Chooses g, the base for the scans below, and cobase, the linear step. With a negative
        // estimate and a non-negative guess, g becomes fc, and the step is -0.1 - g / 10 when g is
        // below -0.1: fc = -0.5 gives g = -0.5 and cobase = -0.05. With a non-negative estimate
        // and a guess at or below zero, both become fc. Otherwise the guess serves as the step.
        if (fc < 0.0)
        {
            if (g >= 0.0)
            {
                g = fc;
                cobase = g < -0.1 ? -0.1 - g / 10 : fc;
            }
            else if (g < -0.1)
                cobase = -0.1 - g / 10;
            else
                cobase = g;
        }
        else if (g <= 0.0)
        {
            cobase = fc;
            g = fc;
        }
        else
            cobase = g;
        // The first scan doubles the offset from g/1024 ten times, trying g/1024, g/512, and so on
        // up to g/2. With g = 0.1 the trial rates run from about 0.0001 to 0.05.
        delta = g / 1024.0;
        for (i = 0; i < 10; i++)
        {
            if (f.TryRefineRoot(delta + 1.0, 0.0000001, 60))
            {
                return new NumberValue(f.root - 1.0);
            }
            delta *= 2.0;
        }
        // The second scan starts one cobase above g/1024 and climbs in steps of cobase for ten
        // tries, ending at g/1024 + 10 * cobase.
        delta = g / 1024.0;
        for (i = 0; i < 10; i++)
        {
            delta += cobase;
            if (f.TryRefineRoot(delta + 1.0, 0.0000001, 60))
            {
                return new NumberValue(f.root - 1.0);
            }
        }
        // No attempt reported success, but if the inherited hasRoot flag is set, the root
        // currently held is returned anyway.
        if (f.hasRoot)
        {
            return new NumberValue(f.root - 1.0);
        }
        // When cobase is positive, the same searches are repeated on the mirrored side: first from
        // rate -g, then from -g/1024 doubling, then stepping down by cobase.
        if (cobase > 0.0)
        {
            if (f.TryRefineRoot(1.0 - g, 0.0000001, 60))
            {
                return new NumberValue(f.root - 1.0);
            }
            delta = -g / 1024.0;
            for (i = 0; i < 10; i++)
            {
                if (f.TryRefineRoot(delta + 1.0, 0.0000001, 60))
                {
                    return new NumberValue(f.root - 1.0);
                }
                delta *= 2.0;
            }
            delta = -g / 1024.0;
            for (i = 0; i < 10; i++)
            {
                delta -= cobase;
                if (f.TryRefineRoot(delta + 1.0, 0.0000001, 60))
                {
                    return new NumberValue(f.root - 1.0);
                }
            }
            if (f.hasRoot)
            {
                return new NumberValue(f.root - 1.0);
            }
        }
        // Reached only when none of the searches produced a root.
        return ErrorValue.NumberInvalid;
    }

    /// <summary>
    /// Calculates the derivative of the series.
    /// </summary>
    /// <param name="Xa">Value of x.</param>
    /// <returns>Result of the calculation.</returns>
    public override double EvaluateDerivative(double Xa)
    {
        // Each term a[i]/x^k, with k = i - _from, differentiates to -k * a[i]/x^(k+1). xn starts
        // at x^2 for k = 1 and gains one power per term. The constant first term drops out, which
        // is why the loop starts at _from + 1.
        double num = 0.0;
        double xn = Xa * Xa;
        for (int i = _from + 1; i < _to; i++)
        {
            num -= (i - _from) * _coefficients[i] / xn;
            xn *= Xa;
        }
        return num;
    }
    /// <summary>
    /// Calculates the value of the series.
    /// </summary>
    /// <param name="Xa">Value of x.</param>
    /// <returns>Result of the calculation.</returns>
    public override double Evaluate(double Xa)
    {
        // Sums a[_from] + a[_from+1]/x + a[_from+2]/x^2 + ..., carrying x^k in xn instead of
        // calling Math.Pow. For {-100, 60, 60} at x = 1.1 this is -100 + 54.55 + 49.59, about
        // 4.13.
        double num = _coefficients[_from];
        double xn = Xa;
        for (int i = _from + 1; i < _to; i++)
        {
            num += _coefficients[i] / xn;
            xn *= Xa;
        }
        return num;
    }
    /// <summary>
    /// Searches for a root starting at the given value.
    /// </summary>
    /// <param name="xa">Start value.</param>
    /// <param name="range">Tolerance.</param>
    /// <param name="count">Maximum number of iterations.</param>
    /// <returns>True, if a root was found.</returns>
    public override bool TryRefineRoot(double xa, double range, int count)
    {
        // Starts from the inherited best-so-far root and its error, if one exists, so a failed
        // attempt can fall back to it. Without one, success stays false and the fallback is never
        // used.
        bool success;
        double x_min, func_min;
        if (hasRoot)
        {
            success = true;
            x_min = root;
            func_min = rootError;
        }
        else
        {
            success = false;
            x_min = 0.0;
            func_min = 1.0;
        }
        // After the base search succeeds with a root x = 1 + r, it is rerun from the rates r/10,
        // 2r/10, ..., r in that order and the first success is accepted. Start points nearer rate
        // zero are therefore tried first.
        if (base.TryRefineRoot(xa, range, count))
        {
            func_min = (root - 1.0) / 10.0;
            x_min = func_min;
            int i;
            for (i = 0; i < 10; i++)
            {
                if (base.TryRefineRoot(x_min + 1.0, range, count))
                    return true;
                x_min += func_min;
            }
            // When none of the ten reruns succeeds, root is set to x_min + 1 after x_min has grown
            // to eleven steps, and true is still returned. For r = 0.5 the reruns start at 1.05
            // through 1.5, and root ends at 1.55.
            root = x_min + 1.0;
            return true;
        }

        // On failure, an earlier root and its error are put back only if the error left by this
        // attempt is no smaller than the earlier one.
        if (success && (rootError >= func_min))
        {
            rootError = func_min;
            root = x_min;
        }
        return false;
    }

    private readonly double[] _coefficients;
    private readonly int _from;
    private readonly int _to;
}

/// <summary>
/// Builds the font record.
/// </summary>
internal sealed class ResultRecordBuilder : PayloadRecord
{
    /// <summary>
    /// Constructor.
    /// </summary>
    internal ResultRecordBuilder()
    {
        // WriteRecord allocates the payload from GetSize(), so the size set here must cover the
        // ten bytes it writes.
        SetKind((short)125);
        SetSize((short)12);
    }

    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="font">Font information.</param>
    /// <param name="scale">Not used.</param>
    /// <param name="adjust">Factor for adjustment.</param>
    /// <param name="xdpi">DPI of the output destination.</param>
    /// <param name="ydpi">DPI of the output destination.</param>
    internal void WriteRecord(ColumnInfo2 font, int scale, int adjust, int xdpi, int ydpi)
    {
        // Payload layout: bytes 0-1 and 2-3 hold the low 16 bits of xdpi and ydpi (on a
        // little-endian machine, since BitConverter uses machine order), bytes 4-5 the height,
        // bytes 6-7 the colour, and bytes 8 and 9 the style bits. The scale argument is never
        // read.
        payload = new byte[(int)GetSize()];
        Buffer.BlockCopy(BitConverter.GetBytes(xdpi), 0, payload, 0, 2);
        Buffer.BlockCopy(BitConverter.GetBytes(ydpi), 0, payload, 2, 2);
        // The height is capped at 255 so that the value scaled by 256 fits in 16 bits: 255 * 256 =
        // 65280.
        double size = font.GetHeight();
        if (size > 255) size = 255;

        ushort logical_point = 0;
        // For heights of 1 or more, adjust is added after scaling; below 1 it enlarges the factor
        // instead. Height 10.5 with adjust 0 gives 10.5 * 256 + 0.5 = 2688.5, stored as 2688.
        // Height 0.5 with adjust 16 gives 0.5 * 272 + 0.5 = 136.5, stored as 136.
        if (size >= 1.0)
        {
            logical_point = (ushort)(size * 256 + adjust + 0.5);
        }
        else
        {
            logical_point = (ushort)(size * (256.0 + adjust) + 0.5);
        }
        Buffer.BlockCopy(BitConverter.GetBytes(logical_point), 0, payload, 4, 2);
        int unit_type;
        // A colour index of -1 is stored as 15.
        if (font.GetColorIndex() == -1)
        {
            unit_type = 15;
        }
        else
        {
            unit_type = font.GetColorIndex();
        }
        Buffer.BlockCopy(BitConverter.GetBytes(unit_type), 0, payload, 6, 2);

        // Byte 8 holds bit 1 for italic, bit 2 when the font is not visible, and bit 4 for
        // strikeout.
        byte b = 0;
        if (font.IsItalic())
            b |= 1;
        if (!font.IsVisible())
            b |= 2;
        if (font.IsStrikeout())
            b |= 4;
        payload[8] = b;
        // Byte 9 starts from the underline value and adds bit 16 for bold, so underline values
        // must stay below 16 to keep the two apart.
        b = font.GetUnderline();
        if (font.IsBold())
            b |= 16;
        payload[9] = b;
    }
}

/// <summary>
/// Provides conversion between the binary format and the structured table reference string.
/// </summary>
internal sealed class SignatureCodec
{
    /// <summary>
    /// Converts a binary item specifier into its keyword.
    /// </summary>
    /// <param name="calcType">Item specifier in binary form.</param>
    /// <param name="nr1c1">If true, no keyword is returned for the first specifier.</param>
    /// <returns>The keyword, or null.</returns>
    internal static string TypeCodeToKeyword(byte calcType, bool nr1c1)
    {
        // Codes other than 1, 2, 4, 6, 8, 12 and 16 give null, as does code 1 when nr1c1 is set.
        string t = null;

        switch (calcType)
        {
            case (byte)1:
                t = nr1c1 ? null : StringPool.Lookup(-188263349);
                break;
            case (byte)2:
                t = StringPool.Lookup(-188263332);
                break;
            case (byte)4:
                t = StringPool.Lookup(-188263379);
                break;
            case (byte)6:
                t = StringPool.Lookup(-188263375);
                break;
            case (byte)8:
                t = StringPool.Lookup(-188263422);
                break;
            case (byte)12:
                t = StringPool.Lookup(-188263408);
                break;
            case (byte)16:
                t = StringPool.Lookup(-188263301);
                break;
        }
        return t;
    }

    /// <summary>
    /// Builds the structured reference string.
    /// </summary>
    /// <param name="a">Sheet name.</param>
    /// <param name="d">Table name.</param>
    /// <param name="type">Item specifier.</param>
    /// <param name="col">True, if the reference lies inside the table.</param>
    /// <param name="j">Number of columns.</param>
    /// <param name="R">The first column name.</param>
    /// <param name="C1">The last column name.</param>
    /// <param name="options">Output options.</param>
    /// <param name="isR1C1">If true, no keyword is written for the first specifier.</param>
    /// <returns>Formula string.</returns>
    private static string JoinRef(string a, string d, byte type, bool col, int j, string R, string C1, int options,
        bool isR1C1)
    {
        // The sheet prefix is written only when a sheet name is given; DescribeEntry passes one
        // for references into other workbooks.
        System.Text.StringBuilder b = new System.Text.StringBuilder();
        if (a != null)
        {
            b.Append(a);
            b.Append('!');
        }
        string t = null;
        // A null keyword (code 0, an unknown code, or code 1 with isR1C1) leads to the plain
        // column form below.
        switch (type)
        {
            case (byte)1:
                t = isR1C1 ? null : StringPool.Lookup(-188263349);
                break;
            case (byte)2:
                t = StringPool.Lookup(-188263332);
                break;
            case (byte)4:
                t = StringPool.Lookup(-188263379);
                break;
            case (byte)6:
                t = StringPool.Lookup(-188263198);
                break;
            case (byte)8:
                t = StringPool.Lookup(-188263422);
                break;
            case (byte)12:
                t = StringPool.Lookup(-188263408);
                break;
            case (byte)16:
                // Code 16 has its own short form unless options is 1, in which case it goes on to
                // the keyword form. The table name is left out when the reference is inside the
                // table and names exactly one column. j = 0 gives Table[@], one column gives
                // Table[@Col] with brackets added around names that need them, and a range gives
                // Table[@[A]:[B]].
                t = StringPool.Lookup(-188263301);
                if (options == 1) break;
                if (!col || j != 1)
                    b.Append(d);
                b.Append('[');
                b.Append('@');
                switch (j)
                {
                    case 0:
                        break;
                    case 1:
                        AppendString(b, R, 2);
                        break;
                    default:
                        b.Append('[');
                        AppendString(b, R, 0);
                        b.Append(']');
                        b.Append(':');
                        b.Append('[');
                        AppendString(b, C1, 0);
                        b.Append(']');
                        break;
                }
                b.Append(']');
                return b.ToString();
        }
        if (t == null)
        {

            // With no keyword and no column, only the table name is written, plus a pooled suffix
            // when options is 1.
            if (j == 0)
            {
                b.Append(d);
                if (options == 1)
                    b.Append(StringPool.Lookup(-187752064));
                return b.ToString();
            }
            else
            {
                // A single column inside the table is written without the table name, as [Col].
                // Mode 1 adds inner brackets only for a name with a leading or trailing space and
                // no special characters.
                if (!col || j != 1)
                    b.Append(d);
            }
            b.Append('[');
            if (j == 1)
            {
                AppendString(b, R, 1);
            }
            else
            {
                // A column range joins the two names with the pooled separator that
                // EncodeSymbolEntry also searches for when it splits a range.
                b.Append('[');
                AppendString(b, R, 0);
                b.Append(StringPool.Lookup(-187802772));
                AppendString(b, C1, 0);
                b.Append(']');
            }
            b.Append(']');
            return b.ToString();
        }
        // With a keyword and no column, the result is Table[keyword]. Otherwise it is the keyword,
        // a pooled separator and the first column, then for a range a second pooled separator and
        // the last column, all inside one outer bracket pair. The table name is always written
        // here.
        if (j == 0)
        {
            b.Append(d);
            b.Append('[');
            b.Append(t);
            b.Append(']');
        }
        else
        {
            b.Append(d);
            b.Append('[');
            b.Append('[');
            b.Append(t);
            b.Append(StringPool.Lookup(-187802791));
            AppendString(b, R, 0);
            b.Append(']');
            if (j != 1)
            {
                b.Append(StringPool.Lookup(-188263173));
                AppendString(b, C1, 0);
                b.Append(']');
            }
            b.Append(']');
        }
        return b.ToString();
    }

    /// <summary>
    /// Skips a quoted section that starts at the given position.
    /// </summary>
    /// <param name="string_firm">Array of character codes.</param>
    /// <param name="n">Start position.</param>
    /// <returns>Index of array.</returns>
    private static int SkipQuotePrefixed(char[] string_firm, int n)
    {
        // n points at the opening quote. Inside, a doubled quote counts as an escaped quote and is
        // skipped. The result is the index of the closing quote, or the array length when none is
        // found: for 'a''b' starting at 0 the result is 5.
        n++;
        for (; n < string_firm.Length; n++)
        {
            if (string_firm[n] == '\'')
            {
                if (n + 1 == string_firm.Length || string_firm[n + 1] != '\'')
                {
                    break;
                }
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// Finds the bracket that closes the one at the given position.
    /// </summary>
    /// <param name="rings_fosi">Array of character codes.</param>
    /// <param name="n">Start position.</param>
    /// <returns>Index of array.</returns>
    private static int ParseLeftParenEscape(char[] rings_fosi, int n)
    {
        // Counts nesting from the bracket at n. A quote followed by # skips both characters, while
        // any other quote jumps over a quoted run through SkipQuotePrefixed. Returns the index of
        // the matching ']', or the array length when the bracket never closes: for a[b[c]]d from 1
        // the result is 6.
        int level = 1;
        n++;
        for (; n < rings_fosi.Length; n++)
        {
            switch (rings_fosi[n])
            {
                case '[':
                    level++;
                    break;
                case ']':
                    level--;
                    if (level == 0)
                        return n;
                    break;
                case '\'':
                    if (n + 1 < rings_fosi.Length && rings_fosi[n + 1] == '#')
                    {
                        n++;
                        break;
                    }
                    n = SkipQuotePrefixed(rings_fosi, n);
                    break;
                default:
                    break;
            }
        }
        return n;
    }

    /// <summary>
    /// Determines the position of the character outside of brackets and quotes.
    /// </summary>
    /// <param name="string_RT">String to be processed.</param>
    /// <param name="size">character.</param>
    /// <returns>Index of the character, -1 if not found.</returns>
    internal static int IndexOfTopLevel(string string_RT, char size)
    {
        // Bracket groups are jumped over whole, and quoted runs are skipped up to the next quote.
        // For 'My!Sheet'!Table1[Col] and '!', the result is 10, the first '!' outside the quotes.
        // A bracket that never closes hides everything after it, so the result is then -1 unless
        // the character came earlier.
        char[] c = string_RT.ToCharArray();
        for (int i = 0; i < c.Length; i++)
        {
            if (c[i] == '[')
            {
                i = ParseLeftParenEscape(c, i);
                continue;
            }
            if (c[i] == size)
            {
                return i;
            }
            if (c[i] == '\'')
            {
                i++;
                for (; i < c.Length; i++)
                {
                    if (c[i] == '\'')
                        break;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Converts an item specifier keyword to its binary form.
    /// </summary>
    /// <param name="codegen">Keyword.</param>
    /// <returns>Result of the conversion.</returns>
    private static int ParseCalcType(string codegen)
    {
        // Null and any unmatched keyword give 0. The length switch only narrows the candidates;
        // the pooled string is still compared in full. Two keywords map to 4 and two map to 16.
        // The length-11 keyword maps to 6, and it is the one EncodeSymbolEntry substitutes when it
        // finds its marker twice.
        if (codegen == null)
            return 0;

        int rows = 0;
        switch (codegen.Length)
        {
            case 3:
                if (codegen == StringPool.Lookup(-188263230))
                {
                    rows = 1;
                }
                break;
            case 4:
                if (codegen == StringPool.Lookup(-187696655))
                {
                    rows = 4;
                }
                break;
            case 5:
                if (codegen == StringPool.Lookup(-188263256))
                {
                    rows = 4;
                }
                break;
            case 6:
                if (codegen == StringPool.Lookup(-188263282))
                {
                    rows = 8;
                }
                break;
            case 7:
                if (codegen == StringPool.Lookup(-188263206))
                {
                    rows = 16;
                }
                else if (codegen == StringPool.Lookup(-188263212))
                {
                    rows = 2;
                }
                break;
            case 8:
                if (codegen == StringPool.Lookup(-188262548))
                {
                    rows = 16;
                }
                break;
            case 10:
                if (codegen == StringPool.Lookup(-188263267))
                {
                    rows = 12;
                }
                break;
            case 11:
                if (codegen == StringPool.Lookup(-188263236))
                {
                    rows = 6;
                }
                break;
        }
        return rows;
    }

    /// <summary>
    /// Removes escapes and enclosing brackets from a column name.
    /// </summary>
    /// <param name="a">Column name as written in the formula.</param>
    /// <returns>The plain column name.</returns>
    private static string RemotePrefixedString(string a)
    {
        // Outer brackets are stripped only from names longer than three characters whose last ']'
        // is not preceded by a quote, so an escaped closing bracket stays. Then a quote before #,
        // ', [ or ] yields just that character, a quote before anything else is kept, and a quote
        // in the last position is dropped. An unescaped '[' discards everything collected so far,
        // and an unescaped ']' is dropped. For example, [a'[b] becomes a[b.
        char[] prefixedArray = a.ToCharArray();
        int i;
        int j = 0;
        int k = prefixedArray.Length;
        System.Text.StringBuilder c = new System.Text.StringBuilder();
        if (prefixedArray.Length > 3)
        {
            if (prefixedArray[0] == '[' && prefixedArray[prefixedArray.Length - 1] == ']' && prefixedArray[prefixedArray.Length - 2] != '\'')
            {
                j++;
                k--;
            }
        }
        for (i = j; i < k; i++)
        {
            switch (prefixedArray[i])
            {
                case '\'':
                    if (i + 1 >= prefixedArray.Length)
                        break;
                    switch (prefixedArray[i + 1])
                    {
                        case '#':
                        case '\'':
                        case '[':
                        case ']':
                            c.Append(prefixedArray[i + 1]);
                            i++;
                            break;
                        default:
                            c.Append(prefixedArray[i]);
                            break;
                    }
                    break;
                case '[':
                    c.Remove(0, c.Length);
                    break;
                case ']':
                    break;
                default:
                    c.Append(prefixedArray[i]);
                    break;
            }
        }
        return c.ToString();
    }

    /// <summary>
    /// Appends a column name, escaping special characters.
    /// </summary>
    /// <param name="ssrVar">Target of the output.</param>
    /// <param name="defstring_pos">Column name.</param>
    /// <param name="end_point">Bracketing mode.</param>
    private static void AppendString(System.Text.StringBuilder ssrVar, string defstring_pos, int end_point)
    {
        // Writes the name at the current end of ssrVar and remembers that position in lfIndex, so
        // brackets can later be inserted around just this name. The characters #, ', @, [ and ]
        // are written with a leading quote. They and the listed punctuation count as special,
        // while spaces (including the ideographic space) only call for brackets.
        char[] c = defstring_pos.ToCharArray();
        int i;
        bool flgRC1, flgFalseAddition;
        int lfIndex = ssrVar.Length;
        bool flgStart = false;
        flgFalseAddition = false;
        flgRC1 = false;
        for (i = 0; i < c.Length; i++)
        {
            switch (c[i])
            {
                case '#':
                case '\'':
                case '@':
                case '[':
                case ']':
                    flgFalseAddition = true;
                    ssrVar.Append('\'');
                    ssrVar.Append(c[i]);
                    flgRC1 = true;
                    break;
                case '!':
                case '"':
                case '$':
                case '%':
                case '&':
                case '(':
                case ')':
                case '+':
                case ',':
                case '-':
                case '.':
                case '/':
                case ';':
                case '<':
                case '=':
                case '>':
                case '\\':
                case '{':
                case '|':
                case '}':
                case '~':
                    flgFalseAddition = true;
                    flgRC1 = true;
                    ssrVar.Append(c[i]);
                    break;
                case ' ':
                case '\u3000':
                    flgRC1 = true;
                    ssrVar.Append(c[i]);
                    break;
                default:
                    ssrVar.Append(c[i]);
                    break;
            }
        }
        // Mode 0 never adds brackets. Mode 1 brackets only a name that has no special characters
        // and starts or ends with a space; it reads the first and last characters, so it needs a
        // non-empty name. Mode 2 brackets any name with a special character or a space: a b
        // becomes [a b], while ab stays as it is.
        switch (end_point)
        {
            case 1:
                if (!flgFalseAddition)
                {
                    flgStart = c[0] == ' ' || c[c.Length - 1] == ' ';
                }
                if (flgStart)
                {
                    ssrVar.Insert(lfIndex, '[');
                    ssrVar.Append(']');
                }
                break;
            case 2:
                if (flgRC1)
                {
                    ssrVar.Insert(lfIndex, '[');
                    ssrVar.Append(']');
                }
                break;
        }
    }

    /// <summary>
    /// Converts a structured reference string to the binary format.
    /// </summary>
    /// <param name="buffer">Buffer for storing the binary.</param>
    /// <param name="cformula">Workbook.</param>
    /// <param name="t1">Index of the current sheet.</param>
    /// <param name="curRow">Line number. 0-based.</param>
    /// <param name="curCol">Column number. 0-based.</param>
    /// <param name="defstring">String to convert.</param>
    /// <param name="pattern">Class of the reference.</param>
    /// <param name="ok">True, if the reference was written as invalid.</param>
    /// <returns>Extra data for external references, otherwise null.</returns>
    internal static byte[] EncodeSymbolEntry(byte[] buffer, Workbook3 cformula, int t1, int curRow, int curCol,
        string defstring, CellFlags pattern, out bool ok)
    {
        // Entry layout: bytes 0-1 hold the fixed values 24 and 25, bytes 2-3 the reference index,
        // bytes 4-5 the flag word, bytes 6-9 the table number from GetPosition (looked up with
        // FindById when read), and bytes 10-11 and 12-13 the first and last column index. buffer
        // must hold at least 14 bytes.
        buffer[0] = 24;
        buffer[1] = 25;

        int refIndex;
        bool hasSheet = false;
        bool external = false;
        // A sheet part is split off only at a '!' outside brackets and quotes. Its quotes are
        // stripped, and it resolves to a reference index, a book index and a sheet index. A book
        // other than the internal one makes the entry external, and t1 becomes the resolved sheet.
        int sheetDelimiter = IndexOfTopLevel(defstring, '!');
        if (sheetDelimiter != -1)
        {
            hasSheet = true;
            string work;
            int[] ext;
            work = defstring.Substring(0, sheetDelimiter);
            defstring = defstring.Substring(sheetDelimiter + 1).Trim();

            work = ReferenceFormatter.StripQuotes(work);
            ext = ReferenceFormatter.ResolveSheetReference(cformula, work, false, -1);
            refIndex = ext[0];
            external = ext[1] != cformula.GetInternalBookIndex();
            t1 = ext[2];
        }
        else
        {
            // Without a sheet part, the reference points at the current sheet t1 of this workbook.
            refIndex = cformula.GetExternalReferences().GetReferenceIndex(cformula.GetInternalBookIndex(), t1);
        }

        Buffer.BlockCopy(BitConverter.GetBytes((ushort)refIndex), 0, buffer, 2, 2);

        string R = null;
        // The text before the first '[' is the table name R, and a string with no bracket is a
        // bare table name. A string starting with '[' has no table name, so the table must be
        // found from the current cell. defstring must not be empty here.
        if (defstring[0] != '[')
        {
            sheetDelimiter = defstring.IndexOf('[');
            if (sheetDelimiter == -1)
            {
                R = defstring;
                defstring = null;
            }
            else
            {
                R = defstring.Substring(0, sheetDelimiter);
                defstring = defstring.Substring(sheetDelimiter).Trim();
            }
        }
        string type = null;
        string C1 = null;
        string C2 = null;
        if (defstring != null)
        {
            // Handles the form that carries a pooled marker: the keyword is read from index 3 up
            // to the marker and upper-cased. A second marker later on replaces the keyword with
            // the one ParseCalcType maps to 6. The column part runs from two characters past the
            // last marker found up to the final character.
            if (defstring.IndexOf(StringPool.Lookup(-188262531)) != -1)
            {
                sheetDelimiter = defstring.IndexOf(StringPool.Lookup(-188262531));
                type = defstring.Substring(3, sheetDelimiter - 3).ToUpper();
                int work = defstring.IndexOf(StringPool.Lookup(-188262531), sheetDelimiter + 3);
                if (work != -1)
                {
                    sheetDelimiter = work;
                    type = StringPool.Lookup(-188263236);
                }
                // Within the column part, a pooled separator splits a range: C1 runs from index 1
                // to the separator, and C2 from three characters past it to just before the last
                // character. Without the separator, the outer characters are trimmed and the rest
                // is C1.
                string b = defstring.Substring(sheetDelimiter + 2, defstring.Length - (sheetDelimiter + 3)).ToUpper();
                sheetDelimiter = b.IndexOf(StringPool.Lookup(-187802772));
                if (sheetDelimiter != -1)
                {
                    C1 = b.Substring(1, sheetDelimiter - 1);
                    C2 = b.Substring(sheetDelimiter + 3, b.Length - (sheetDelimiter + 4));
                }
                else
                {
                    b = b.Substring(1, b.Length - 2);
                    C1 = b;
                }
            }
            else
            {
                // Otherwise the outer brackets are dropped and the content is upper-cased; one
                // pooled value is unwrapped one level further.
                defstring = defstring.Substring(1, defstring.Length - 2).ToUpper();

                if (defstring != null && defstring != string.Empty)
                {
                    if (defstring == StringPool.Lookup(-188262588))
                        defstring = defstring.Substring(1, defstring.Length - 2).Trim();

                    // A leading '@' selects the keyword that ParseCalcType maps to 16 and drops
                    // one bracket layer around what follows. A remaining '#' form gives the
                    // keyword text itself. Anything else is a single column, or a range split at
                    // ':' when the pooled separator is present.
                    if (defstring.Length > 0 && defstring[0] == '@')
                    {
                        defstring = defstring.Substring(1);
                        type = StringPool.Lookup(-188262548);
                        if (defstring.Length > 0 && defstring[0] == '[')
                        {
                            defstring = defstring.Substring(1, defstring.Length - 2);
                        }
                    }
                    if (defstring.Length > 1 && defstring[0] == '#')
                    {
                        type = defstring.Substring(1);
                    }
                    else
                    {
                        sheetDelimiter = defstring.IndexOf(StringPool.Lookup(-188056571));
                        if (sheetDelimiter != -1)
                        {
                            string[] col = defstring.Split(':');
                            C1 = col[0];
                            C2 = col[1];
                        }
                        else
                        {
                            C1 = defstring;
                        }
                    }
                }
            }
        }
        // flagside counts the named columns, giving 0, 1 or 2, and RemotePrefixedString turns each
        // name into plain text. A missing C1 with a present C2 still counts as one.
        int flagside = 0;

        if ((C1 == null) || (C1 == string.Empty))
        {
            C1 = null;
        }
        else
        {
            C1 = RemotePrefixedString(C1);
            flagside++;
        }
        if ((C2 == null) || (C2 == string.Empty))
        {
            C2 = null;
        }
        else
        {
            flagside++;
            C2 = RemotePrefixedString(C2);
        }

        // Flag word: bits 0-1 hold the column count and bits 2-6 the keyword code from
        // ParseCalcType; 0x400 marks the Value class, 0x800 the Array class and 0x2000 an external
        // entry. For example, one column with the code-16 keyword in the Value class gives 1 | 16
        // << 2 | 0x400 = 0x441.
        int jwork = flagside;
        switch (pattern)
        {
            case CellFlags.Value:
                jwork |= 0x400;
                break;
            case CellFlags.Array:
                jwork |= 0x800;
                break;
        }
        jwork |= ParseCalcType(type) << 2;

        // External entries leave bytes 6-13 unwritten and return extra data instead. It holds a
        // has-columns byte, the keyword code, a zero byte, and the table name as a 16-bit
        // character count followed by UTF-16 text, then for each column a small header and the
        // name in the same form. R must be set here, since its length is read.
        if (external)
        {
            jwork |= 0x2000;
            ok = false;
            Buffer.BlockCopy(BitConverter.GetBytes((ushort)jwork), 0, buffer, 4, 2);
            ByteBuffer5 dump = new ByteBuffer5(16);
            dump.Write((byte)(flagside != 0 ? 1 : 0));
            dump.Write((byte)ParseCalcType(type));
            dump.Write((byte)0);

            dump.Write(BitConverter.GetBytes(R.Length), 0, 2);
            dump.Write(Encoding.Unicode.GetBytes(R), 0, R.Length << 1);

            if (flagside > 0)
            {
                dump.Write(2);
                dump.Write((byte)flagside);
                dump.Write((byte)((flagside <= 1) ? 1 : 0));

                dump.Write((byte)2);
                dump.Write(1);
                string work = C1;
                dump.Write(BitConverter.GetBytes(work.Length), 0, 2);
                dump.Write(Encoding.Unicode.GetBytes(work), 0, work.Length << 1);
                if (flagside > 1)
                {
                    dump.Write((byte)0);
                    dump.Write((byte)2);
                    dump.Write(1);
                    work = C2;
                    dump.Write(BitConverter.GetBytes(work.Length), 0, 2);
                    dump.Write(Encoding.Unicode.GetBytes(work), 0, work.Length << 1);
                }
            }
            return dump.ToArray();
        }
        ShapeCollection url = null;
        Table tableclasses = null;
        Table cobids = null;
        int tabindex = -1;

        // Without a table name, the table is the one on sheet t1 whose area holds the current
        // cell; the first such table in collection order wins.
        if (R == null)
        {
            url = cformula[t1].GetTables();
            for (int i = 0; i < url.Count; i++)
            {
                tableclasses = url[i];
                if (tableclasses.GetFirstRow() <= curRow && tableclasses.GetFirstColumn() <= curCol &&
                    tableclasses.GetLastRow() >= curRow && tableclasses.GetLastColumn() >= curCol)
                {
                    cobids = tableclasses;
                    tabindex = cobids.GetPosition();
                    break;
                }
            }
        }
        else
        {
            // With a table name, every sheet is searched in order, comparing resolved names
            // without regard to case. When no sheet was written and the table sits on another
            // sheet, the reference index in bytes 2-3 is rewritten to point at that sheet.
            for (int i = 0; i < cformula.Count; i++)
            {
                url = cformula[i].GetTables();
                bool found = false;
                for (int j = 0; j < url.Count; j++)
                {
                    tableclasses = url[j];
                    if (string.Compare(tableclasses.GetResolvedName(), R, true) == 0)
                    {
                        cobids = tableclasses;
                        tabindex = cobids.GetPosition();
                        if (!hasSheet && t1 != i)
                        {
                            refIndex = cformula.GetExternalReferences().GetReferenceIndex(cformula.GetInternalBookIndex(), i);
                            Buffer.BlockCopy(BitConverter.GetBytes((ushort)refIndex), 0, buffer, 2, 2);
                        }
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
        }
        ok = false;
        // For an unknown table, byte 5 (the high byte of the flag word) gets 0x30 and bytes 6-9
        // all get 0xFF. ok is set and no extra data is returned. DescribeEntry and ReadEntryRange
        // test these bits and treat the entry as unresolvable.
        if (cobids == null)
        {
            // Output invalidated.
            buffer[5] = 0x30;
            buffer[6] = 0xff;
            buffer[7] = 0xff;
            buffer[8] = 0xff;
            buffer[9] = 0xff;
            ok = true;
            return null;
        }


        // Position and flags are written only once the table is known; a missing column below can
        // still overwrite byte 5.
        Buffer.BlockCopy(BitConverter.GetBytes((uint)tabindex), 0, buffer, 6, 4);
        Buffer.BlockCopy(BitConverter.GetBytes((ushort)jwork), 0, buffer, 4, 2);
        // Column names are matched to the table's column values without regard to case. A C1 match
        // sets both indexes while the second is still unset, and a C2 match sets the second. So a
        // two-name range ends at C2 whichever comes first, and a single name gives the same index
        // twice. For C1, the last matching column wins.
        if (flagside > 0)
        {
            int firstC1 = -1, firstC2 = -1;
            string c1 = C1 != null ? C1.ToUpper() : null;
            string c2 = C2 != null ? C2.ToUpper() : null;

            for (int i = 0; i < cobids.GetColumns().Count; i++)
            {
                Cell tips = cobids.GetColumns()[i];
                if (tips.GetValue().ToUpper() == c1)
                {
                    firstC1 = i;
                    if (firstC2 == -1)
                    {
                        firstC2 = i;
                    }
                }
                else if (tips.GetValue().ToUpper() == c2)
                {
                    firstC2 = i;
                }
            }
            // When C1 names no column, the flag bits are marked the same way as for an unknown
            // table, but ok stays false.
            if (firstC1 != -1)
            {
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)firstC1), 0, buffer, 10, 2);
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)firstC2), 0, buffer, 12, 2);
            }
            else
            {
                // Output invalidated.
                buffer[5] = 0x30;
                buffer[6] = 0xff;
                buffer[7] = 0xff;
                buffer[8] = 0xff;
                buffer[9] = 0xff;
            }
        }
        return null;
    }

    /// <summary>
    /// Converts a binary structured reference back to its string.
    /// </summary>
    /// <param name="cformula">Workbook.</param>
    /// <param name="editor">Editor of the current cell, may be null.</param>
    /// <param name="buffer">Buffer holding the binary.</param>
    /// <param name="offset">Position of the entry in the buffer.</param>
    /// <param name="curRow">Line number. 0-based.</param>
    /// <param name="curCol">Column number. 0-based.</param>
    /// <param name="options">Output options.</param>
    /// <param name="isR1C1">If true, no keyword is written for the first specifier.</param>
    /// <param name="sheetInfo">Cache of sheet names.</param>
    /// <param name="extraOffset">Position of the extra data of external references.</param>
    /// <returns>The reference string.</returns>
    internal static string DescribeEntry(Workbook3 cformula, CellEditor editor, byte[] buffer, int offset, int curRow, int curCol,
        int options, bool isR1C1, System.Collections.Hashtable sheetInfo, ref int extraOffset)
    {
        Table cobids;
        int length, flagside, firstIndex, sheet;
        string C1, C2;
        CellRef work;
        string sheetName, tableName;
        byte calcType;
        bool inside;
        int lastIndex;
        // Bytes 2-3 pick a reference. A missing one yields the pooled error text, as does each
        // failure below.
        int refIndex = BitConverter.ToUInt16(buffer, offset + 2);
        work = cformula.GetExternalReferences()[refIndex];
        if (work == null)
        {
            return StringPool.Lookup(-187722323);
        }
        ushort jwork = BitConverter.ToUInt16(buffer, offset + 4);
        int anIndex = BitConverter.ToInt32(buffer, offset + 6);
        int book = work.BookIndex;
        sheet = work.SheetIndex;
        sheetName = null;
        flagside = 0;
        tableName = null;
        calcType = 0;
        C1 = null;
        C2 = null;
        inside = true;
        // Entries for another workbook take their table and column names from the extra data at
        // extraOffset. The offset is advanced past that data through the ref parameter, so the
        // caller can read the next entry. Only the low five bits of the code byte are used, and
        // stored lengths are character counts doubled into UTF-16 bytes.
        if (book != cformula.GetInternalBookIndex())
        {
            inside = false;
            sheetName = ReferenceFormatter.FormatSheetPrefix(refIndex, cformula, options | 0x100, sheetInfo);
            if (sheetName == StringPool.Lookup(-187722323) || extraOffset >= buffer.Length)
            {
                return StringPool.Lookup(-187722323);
            }
            bool hasColumns = buffer[extraOffset] != 0;
            calcType = (byte)(buffer[extraOffset + 1] & 0x1f);
            extraOffset += 3;
            length = BitConverter.ToUInt16(buffer, extraOffset) << 1;
            extraOffset += 2;
            tableName = Encoding.Unicode.GetString(buffer, extraOffset, length);
            extraOffset += length;
            if (hasColumns)
            {
                extraOffset += 2;
                flagside = buffer[extraOffset];
                extraOffset += 1;
                extraOffset += 3;
                length = BitConverter.ToUInt16(buffer, extraOffset) << 1;
                extraOffset += 2;
                C1 = Encoding.Unicode.GetString(buffer, extraOffset, length);
                extraOffset += length;
                if (flagside == 2)
                {
                    extraOffset += 3;
                    length = BitConverter.ToUInt16(buffer, extraOffset) << 1;
                    extraOffset += 2;
                    C2 = Encoding.Unicode.GetString(buffer, extraOffset, length);
                    extraOffset += length;
                }
            }
        }
        else
        {
            // For this workbook, the table is looked up by the id in bytes 6-9. An entry with bit
            // 0x20 of byte 5 set, as EncodeSymbolEntry writes for unresolved names, is shown as
            // the error text.
            if (sheet < 0 || sheet >= cformula.Count)
            {
                return StringPool.Lookup(-187722323);
            }
            cobids = cformula[sheet].GetTables().FindById(anIndex);
            if (cobids == null || (buffer[offset + 5] & 0x20) != 0)
            {
                return StringPool.Lookup(-187722323);
            }
            firstIndex = BitConverter.ToUInt16(buffer, offset + 10);
            lastIndex = BitConverter.ToUInt16(buffer, offset + 12);
            tableName = cobids.GetDisplayName();
            flagside = jwork & 0x03;
            calcType = (byte)((jwork >> 2) & 0x1f);
            // inside is true only when an editor is given, its active sheet is the entry's sheet,
            // and the current cell lies within the table. This lets JoinRef omit the table name
            // for a single column.
            if (!(editor != null && editor.Context.ActiveSheet.GetIndex() == sheet) ||
                curRow < cobids.GetFirstRow() || curRow > cobids.GetLastRow() ||
                curCol < cobids.GetFirstColumn() || curCol > cobids.GetLastColumn())
            {
                inside = false;
            }
            // Column indexes are checked against the current columns. A last index that is out of
            // range falls back to the first, so the range shrinks to one column instead of
            // failing.
            switch (flagside)
            {
                case 1:
                    if (firstIndex >= cobids.GetColumns().Count)
                    {
                        return StringPool.Lookup(-187722323);
                    }
                    C1 = C2 = cobids.GetColumns()[firstIndex].GetValue();
                    break;
                case 2:
                    if (firstIndex >= cobids.GetColumns().Count)
                    {
                        return StringPool.Lookup(-187722323);
                    }
                    if (lastIndex >= cobids.GetColumns().Count)
                    {
                        lastIndex = firstIndex;
                    }
                    C1 = cobids.GetColumns()[firstIndex].GetValue();
                    C2 = cobids.GetColumns()[lastIndex].GetValue();
                    break;
            }
        }
        return JoinRef(sheetName, tableName, calcType, inside, flagside, C1, C2, options, isR1C1);
    }

    /// <summary>
    /// Resolves a binary structured reference to a cell area.
    /// </summary>
    /// <param name="cformula">Workbook.</param>
    /// <param name="CobidsArr">Buffer holding the binary.</param>
    /// <param name="cstart">Position of the entry in the buffer.</param>
    /// <param name="curRow">Line number. 0-based.</param>
    /// <param name="curCol">Column number. 0-based.</param>
    /// <param name="includeHeader">True, if the header row belongs to the data area.</param>
    /// <returns>Reference index, first row, first column, last row, last column and flags; null if it cannot be resolved.</returns>
    internal static int[] ReadEntryRange(Workbook3 cformula, byte[] CobidsArr, int cstart, int curRow, int curCol,
        bool includeHeader)
    {
        int sheet, firstRow, lastRow;
        Table cobids;

        // Reads the same fields as DescribeEntry; here tabindex holds the reference index from
        // bytes 2-3.
        int tabindex = BitConverter.ToUInt16(CobidsArr, cstart + 2);
        int jwork = BitConverter.ToUInt16(CobidsArr, cstart + 4);
        int anIndex = BitConverter.ToInt32(CobidsArr, cstart + 6);

        CellRef work = cformula.GetExternalReferences()[tabindex];
        if (work == null)
            return null;
        ushort sheet_park = work.BookIndex;
        sheet = work.SheetIndex;
        // Only entries in this workbook resolve. External books, bad sheets, unknown ids, entries
        // with bit 0x10 or 0x20 of byte 5 set, and first columns outside the table all give null.
        if (!(sheet_park == cformula.GetInternalBookIndex()))
            return null;
        if (sheet < 0 || sheet >= cformula.Count)
        {
            return null;
        }
        cobids = cformula[sheet].GetTables().FindById(anIndex);

        if (cobids == null || (CobidsArr[cstart + 5] & 0x30) != 0)
        {
            return null;
        }

        int firstColumn = BitConverter.ToUInt16(CobidsArr, cstart + 10);
        int lastColumn = BitConverter.ToUInt16(CobidsArr, cstart + 12);
        if (firstColumn >= cobids.GetColumns().Count)
        {
            return null;
        }
        // Stored columns are relative to the table, and adding the table's first column turns them
        // into sheet columns. A table starting at column 3 with stored columns 1 and 2 gives
        // columns 4 and 5.
        firstColumn = cobids.GetFirstColumn() + firstColumn;
        lastColumn = cobids.GetFirstColumn() + lastColumn;

        firstRow = cobids.GetFirstRow();
        lastRow = cobids.GetLastRow();

        int flagside = jwork & 3;

        // The keyword code picks the rows. Code 1 keeps every table row, code 2 only the first
        // row, and code 16 the current row. Code 8 keeps the last row and fails without a totals
        // row. Codes 1 and 2 and the default case widen to the whole table width when no column
        // was named.
        int c2 = (jwork >> 2) & 0x1F;
        switch (c2)
        {
            case 1:
                if (flagside == 0)
                {
                    firstColumn = cobids.GetFirstColumn();
                    lastColumn = cobids.GetLastColumn();
                }
                break;
            case 2:
                firstRow = lastRow = cobids.GetFirstRow();
                if (flagside == 0)
                {
                    firstColumn = cobids.GetFirstColumn();
                    lastColumn = cobids.GetLastColumn();
                }
                break;
            case 16:
                firstRow = lastRow = curRow;
                break;
            case 8:
                if (!cobids.HasTotalsRow())
                {
                    return null;
                }
                firstRow = lastRow = cobids.GetLastRow();
                break;
            // Any other code, including 0, 4, 6 and 12, gives the data rows. A table on rows 2 to
            // 10 with header and totals rows gives rows 3 to 9, or rows 2 to 9 when includeHeader
            // is set.
            default:
                if (cobids.HasHeaderRow() && !includeHeader)
                    firstRow++;
                if (cobids.HasTotalsRow())
                    lastRow--;
                if (flagside == 0)
                {
                    firstColumn = cobids.GetFirstColumn();
                    lastColumn = cobids.GetLastColumn();
                }
                break;
        }

        // The raw flag word is kept last, so callers can still read the class and column-count
        // bits.
        return new int[] { tabindex, firstRow, firstColumn, lastRow, lastColumn, jwork };
    }

    /// <summary>
    /// Calculates the length of the extra data of an entry.
    /// </summary>
    /// <param name="cformula">Workbook.</param>
    /// <param name="buffer">Buffer holding the binary.</param>
    /// <param name="offset">Position of the entry in the buffer.</param>
    /// <param name="extraOffset">Position of the extra data.</param>
    /// <returns>Length of the extra data.</returns>
    internal static int GetEntryLength(Workbook3 cformula, byte[] buffer, int offset, int extraOffset)
    {
        // Reference index 65535 and entries of this workbook carry no extra data, so their length
        // is 0.
        int refIndex = BitConverter.ToUInt16(buffer, offset + 2);
        if (refIndex == 65535)
        {
            return 0;
        }
        int pos = extraOffset;
        // Skips the same fields DescribeEntry reads. For example, no columns and a six-character
        // table name give 3 + 2 + 12 = 17 bytes.
        if (cformula.GetExternalReferences().GetBookIndex(refIndex) != cformula.GetInternalBookIndex())
        {
            bool hasColumns = buffer[pos] != 0;
            pos += 3;
            int length = BitConverter.ToUInt16(buffer, pos) << 1;
            pos += 2;
            pos += length;
            if (hasColumns)
            {
                pos += 2;
                byte count = buffer[pos];
                pos++;
                pos += 3;
                length = BitConverter.ToUInt16(buffer, pos) << 1;
                pos += 2;
                pos += length;
                if (count == 2)
                {
                    pos += 3;
                    length = BitConverter.ToUInt16(buffer, pos) << 1;
                    pos += 2;
                    pos += length;
                }
            }
        }
        return pos - extraOffset;
    }

    /// <summary>
    /// Checks whether the entry points to the given table of the given sheet.
    /// </summary>
    /// <param name="buffer">Buffer holding the binary.</param>
    /// <param name="offset">Position of the entry in the buffer.</param>
    /// <param name="cformula">Workbook.</param>
    /// <param name="sheet">Sheet index.</param>
    /// <param name="tableId">Table id.</param>
    /// <returns>True, if the entry matches.</returns>
    internal static bool IsMatchingEntry(byte[] buffer, int offset, Workbook3 cformula, int sheet, int tableId)
    {
        // True only for an entry of this workbook whose sheet and table id both match; external
        // entries never match.
        int refIndex = BitConverter.ToUInt16(buffer, offset + 2);
        CellRef work = cformula.GetExternalReferences()[refIndex];
        if (work == null)
        {
            return false;
        }
        int anIndex = BitConverter.ToInt32(buffer, offset + 6);
        if (work.BookIndex == cformula.GetInternalBookIndex())
        {
            if (work.SheetIndex == sheet && anIndex == tableId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes the binary entry for a whole table given by its name.
    /// </summary>
    /// <param name="cformula">Workbook.</param>
    /// <param name="name">Table name.</param>
    /// <param name="pattern">Class of the reference.</param>
    /// <returns>The entry, or null if the table is unknown.</returns>
    internal static byte[] EncodeNamedEntry(Workbook3 cformula, string name, CellFlags pattern)
    {
        // The name is looked up upper-cased in the workbook's table collection. An unknown name or
        // a table without a position gives null.
        Table table = (Table)cformula.Tables[name.ToUpper()];
        if (table == null)
        {
            return null;
        }
        int tabindex = table.GetPosition();
        if (tabindex == -1)
        {
            return null;
        }
        // Writes the 14-byte layout of EncodeSymbolEntry with no columns and keyword code 0, so
        // ReadEntryRange resolves it to the table's data rows over its full width. Bytes 10-13
        // stay zero.
        byte[] buffer = new byte[14];
        buffer[0] = 24;
        buffer[1] = 25;
        // The reference points at the sheet that holds the table.
        int refIndex = cformula.GetExternalReferences().GetReferenceIndex(cformula.GetInternalBookIndex(),
            table.GetContext().GetDocument().GetIndex());
        Buffer.BlockCopy(BitConverter.GetBytes((ushort)refIndex), 0, buffer, 2, 2);
        ushort jwork = 0;
        switch (pattern)
        {
            case CellFlags.Value:
                jwork |= 0x400;
                break;
            case CellFlags.Array:
                jwork |= 0x800;
                break;
        }
        Buffer.BlockCopy(BitConverter.GetBytes((uint)tabindex), 0, buffer, 6, 4);
        Buffer.BlockCopy(BitConverter.GetBytes(jwork), 0, buffer, 4, 2);
        return buffer;
    }

    /// <summary>
    /// Finds a table by its name in all sheets.
    /// </summary>
    /// <param name="cformula">Workbook.</param>
    /// <param name="name">Table name.</param>
    /// <returns>The table, or null.</returns>
    internal static Table FindByName(Workbook3 cformula, string name)
    {
        // Sheets are searched in order and names are compared without regard to case, so if two
        // sheets hold tables with the same name, the first one found wins.
        for (int i = 0; i < cformula.Count; i++)
        {
            ShapeCollection url = cformula[i].GetTables();
            for (int j = 0; j < url.Count; j++)
            {
                Table table = url[j];
                if (string.Compare(table.GetResolvedName(), name, true) == 0)
                {
                    return table;
                }
            }
        }
        return null;
    }
}
