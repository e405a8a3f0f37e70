/*
 * Formats numbers from a digit pattern. ParsePattern walks the pattern once: it fills a fresh
 * Scaler with a scale factor, where trailing commas divide by 1000 and a percent sign multiplies
 * by 100, and with digit counts, while copying literal segments into output. FormatDigits runs it
 * and then rescans the result for literal runs. FormatValue defers to the base formatter first
 * and, only when that yields FormatKind.None, multiplies dates, ints and doubles by Scaler.alpg()
 * before WriteScaled. ParsePattern must run before anything reads Scaler.
 */
using System.Text;
internal abstract class PatternNumberFormatter : CharScanner
{
    protected ddr Scaler;
    protected abstract double ApplyScale(double value);
    internal abstract void WriteScaled(RenderContext3 context, double value, MarkedText text);
    /// <summary>
    /// ApplyScale works on the value in scaled units and its result is divided back: a scale of
    /// 0.001 turns 1234567 into ApplyScale(1234.567) / 0.001.
    /// </summary>
    internal override double ScaleValue(double value)
    {
        return ApplyScale(value * Scaler.alpg()) / Scaler.alpg();
    }
    internal ddr GetScaler()
    {
        return Scaler;
    }
    public override MarkedText FormatValue(RenderContext3 context, System.TypeCode typeCode, object value)
    {
        MarkedText text = base.FormatValue(context, typeCode, value);
        if (text.GetKind() != FormatKind.None)
        {
            return text;
        }
        switch (typeCode)
        {
            case System.TypeCode.DateTime:
                WriteScaled(context, bdfl((System.DateTime)value) * Scaler.alpg(), text);
                return text;
            case System.TypeCode.Int32:
                WriteScaled(context, (int)value * Scaler.alpg(), text);
                return text;
            case System.TypeCode.Double:
                WriteScaled(context, (double)value * Scaler.alpg(), text);
                return text;
            // Booleans and other type codes go to bdfl overloads without scaling.
            case System.TypeCode.Boolean:
                bdfl(context, (bool)value, text);
                return text;
            default:
                bdfl(value, typeCode, text);
                return text;
        }
    }
    /// <summary>
    /// If ParsePattern appended text, that text replaces pattern and output is cut back to its old
    /// length, so only the second pass re-emits it. The second pass scans the whole array from
    /// index 0, ignoring the incoming start and end. The method returns true when a literal run was
    /// found or the parse succeeded.
    /// </summary>
    protected bool FormatDigits(char[] pattern, int start, int end, StringBuilder output)
    {
        bool result = false;
        int length = output.Length;
        if (ParsePattern(pattern, start, end, output))
        {
            if (output.Length > length)
            {
                pattern = output.ToString(length, output.Length - length).ToCharArray();
                output.Length = length;
            }
            result = true;
        }
        start = 0;
        end = pattern.Length;
        int literalStart = 0;
        while (start < end)
        {
            start = ScanLiteral(pattern, start, end, literalStart, output);
            // A negative result -p-1 means scanning resumes at p and a literal run starts there.
            // The tail from the last such p is appended after the loop.
            if (start < 0)
            {
                start = -start - 1;
                literalStart = start;
            }
        }
        if (literalStart > 0)
        {
            if (literalStart < end)
            {
                output.Append(pattern, literalStart, end - literalStart);
            }
            return true;
        }
        if (result)
        {
            output.Append(pattern);
            return true;
        }
        return false;
    }
    protected bool ParsePattern(char[] pattern, int start, int end, StringBuilder output)
    {
        Scaler = new ddr();
        int position;
        int segmentStart;
        int groupCount;
        int decimalCount = 0;
        bool percent = false;
        bool afterPoint = false;
        groupCount = 0;
        int[] groupPoints;
        double integerScale = 1.0;
        position = start;
        // For each integer digit placeholder, groupPoints records the output index where that
        // digit will land once the pending segment from segmentStart is appended. It is sized for
        // the worst case of one entry per pattern character.
        groupPoints = new int[end - start];
        segmentStart = start;
        while (position < end)
        {
            switch (pattern[position])
            {
                case '0':
                    if (afterPoint)
                    {
                        decimalCount++;
                        Scaler.alph(false);
                    }
                    else if (Scaler.alpj() < 0)
                    {
                        Scaler.alpg(false);
                        if (Scaler.alpg() < 1.0)
                        {
                            Scaler.alpi(true);
                        }
                        groupPoints[groupCount] = output.Length + position - segmentStart;
                        groupCount++;
                    }
                    // Each digit placeholder resets the scale to 1.0, so only commas after the
                    // last digit keep their 0.001 factor. A digit that follows commas finds alpg()
                    // below 1.0 and calls alpi(true) instead.
                    Scaler.alpg(1.0);
                    break;
                case '#':
                case '?':
                    if (Scaler.alpj() < 0)
                    {
                        if (Scaler.alpg() < 1.0)
                        {
                            Scaler.alpi(true);
                        }
                        groupPoints[groupCount] = output.Length + position - segmentStart;
                        groupCount++;
                    }
                    else if (afterPoint)
                    {
                        decimalCount++;
                    }
                    Scaler.alpg(1.0);
                    break;
                case '%':
                    if (!percent)
                    {
                        percent = true;
                    }
                    break;
                case '.':
                    // At the point, the integer part's scale is saved and restarted, then
                    // reapplied after the loop, so '0,.00' still divides by 1000.
                    if (Scaler.alpj() < 0)
                    {
                        Scaler.alpi(output.Length + position - segmentStart);
                        afterPoint = true;
                        integerScale = Scaler.alpg();
                        Scaler.alpg(1.0);
                    }
                    break;
                case ',':
                    // A comma counts only after a digit placeholder, read from the pattern or, at
                    // a segment start, from output's last character. The pending segment is
                    // flushed without the commas, and each comma in the run multiplies the scale
                    // by 0.001, so '0,,' gives 0.000001.
                    if (position != start && (position != segmentStart || output.Length >= 1))
                    {
                        char previous = ((segmentStart < position) ? pattern[position - 1] : output[output.Length - 1]);
                        if (previous == '#' || previous == '0' || previous == '?')
                        {
                            if (segmentStart < position)
                            {
                                output.Append(pattern, segmentStart, position - segmentStart);
                            }
                            position++;
                            Scaler.alpg(Scaler.alpg() * 0.001);
                            while (position < end && pattern[position] == ',')
                            {
                                Scaler.alpg(Scaler.alpg() * 0.001);
                                position++;
                            }
                            segmentStart = position;
                            continue;
                        }
                    }
                    break;
                case 'E':
                case 'e':
                    // Everything after the exponent letter is handed to zmh. A negative result
                    // -p-1 restarts the pending segment at p, as in the default case.
                    position++;
                    while (position < end)
                    {
                        position = zmh(pattern, position, end, segmentStart, output);
                        if (position < 0)
                        {
                            position = -position - 1;
                            segmentStart = position;
                        }
                    }
                    continue;
                case '/':
                    percent = false;
                    afterPoint = false;
                    break;
                case '(':
                    Scaler.alpj(true);
                    break;
                case '\\':
                    // The escaped character is skipped without interpretation, except that an
                    // escaped '(' still calls alpj(true).
                    position++;
                    if (position >= end)
                    {
                        continue;
                    }
                    if (pattern[position] == '(')
                    {
                        Scaler.alpj(true);
                    }
                    position++;
                    continue;
                default:
                    position = zmh(pattern, position, end, segmentStart, output);
                    if (position < 0)
                    {
                        position = -position - 1;
                        segmentStart = position;
                    }
                    continue;
            }
            position++;
        }
        // Final scales: '#,##0,' ends at 0.001 and '0.0%' ends at 100.
        if (integerScale != 1.0)
        {
            Scaler.alpg(Scaler.alpg() * integerScale);
        }
        if (percent)
        {
            Scaler.alpg(Scaler.alpg() * 100.0);
        }
        Scaler.alpg(decimalCount);
        Scaler.alph(groupCount + decimalCount);
        if (Scaler.alpm())
        {
            if (segmentStart < end)
            {
                output.Append(pattern, segmentStart, end - segmentStart);
            }
            // When alpm() is set and there are fewer than 4 integer digits, one pooled string
            // chosen by the count is inserted at the first digit. Otherwise commas go every three
            // digits from the right, inserted at descending indexes so the earlier groupPoints
            // stay valid: '00000' becomes '00,000'.
            if (groupCount < 4)
            {
                output.Insert(groupPoints[0], groupCount switch
                {
                    1 => StringPool.Lookup(-187825362), 
                    2 => StringPool.Lookup(-187825357), 
                    _ => StringPool.Lookup(-187825403), 
                });
            }
            else
            {
                groupCount -= 3;
                while (groupCount > 0)
                {
                    output.Insert(groupPoints[groupCount], ',');
                    groupCount -= 3;
                }
            }
            return true;
        }
        if (segmentStart > start)
        {
            if (segmentStart < end)
            {
                output.Append(pattern, segmentStart, end - segmentStart);
            }
            return true;
        }
        return false;
    }
    protected override int ScanLiteral(char[] pattern, int position, int end, int literalStart, StringBuilder output)
    {
        // Number pattern characters are stepped over without output here, and '/' and everything
        // else go to the base scanner.
        switch (pattern[position])
        {
            case '#':
            case '+':
            case ',':
            case '-':
            case '.':
            case '0':
            case 'E':
            case 'e':
                return position + 1;
            default:
                return base.ScanLiteral(pattern, position, end, literalStart, output);
            case '/':
                return base.ScanLiteral(pattern, position, end, literalStart, output);
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override FormatKind GetCategory()
    {
        return FormatKind.Number;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ValueType GetAlignment()
    {
        return ValueType.Number;
    }
}
