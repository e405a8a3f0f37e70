/*
 * Parses a comma-separated text into a hut result, where each comma-separated piece is one series
 * and the tokens within a piece fill successive value slots. Create builds a fresh instance and
 * calls Parse, which looks up a span style and a list style by name, sizes the result from the
 * series count, and hands the text to ParseSeries. From there the text is split on commas, then
 * into tokens, and each token is read as a flag, a mode marker or a number. Per-slot modes and
 * running steps are kept in fields and carry from one series to the next, so series must be
 * processed in order.
 */
using ZenbeMex;

internal sealed class CumulativeSeriesParser : pew
{
    private CumulativeSeriesParser(DrawingResources resources) : base(resources)
    {
    }

    /// <summary>
    /// Indexed by value slot; changed by the quote, apostrophe and exclamation markers, and kept
    /// for later series until changed again.
    /// </summary>
    private gbl[] valueModes;
    private float[] accumulatedValues;

    public static hut Create(DrawingResources resources)
    {
        var parser = new CumulativeSeriesParser(resources);
        return parser.Parse();
    }

    private hut Parse()
    {
        string data;
        hut result;
        string spanStyleName = fyj.bmzi(dift(), StringTable.cgza(1247136022));
        SpanStyle spanStyle = this.difu().SpanStyles()[spanStyleName];
        string listStyleName = fyj.bmzi(dift(), StringTable.cgza(1247136005));
        ListStyle listStyle = this.difu().ListStyles()[listStyleName];
        data = dift().aavc();
        result = new hut(spanStyle, listStyle, CountSeries(data));
        this.ParseSeries(result, data);
        return result;
    }

    private void ParseSeries(hut result, string data)
    {
        if (string.IsNullOrEmpty(data))
            return;

        // Sets up the per-slot state before any token is read; empty data returns earlier and
        // leaves both fields null.
        this.InitializeModes(result);

        int start = 0;
        int seriesIndex = 0;
        int position = 0;
        while (start < data.Length)
        {
            // Reaching the end of the text flushes the last piece, so "1,2" calls
            // ParseSeriesValues with "1" at series 0 and "2" at series 1.
            if (position >= data.Length || data[position] == ',')
            {
                this.ParseSeriesValues(result, data.Substring(start, position - start), seriesIndex);
                start = position + 1;
                seriesIndex++;
            }

            position++;
        }
    }

    private void ParseSeriesValues(hut result, string series, int seriesIndex)
    {
        int start = 0;
        int valueIndex = 0;
        int position = 0;
        while (start < series.Length)
        {
            // A token ends where a digit is followed by something other than a digit, '.', 'E' or
            // 'e', and that character begins the next token, so "12'3" yields "12" and then "'3".
            if (position >= series.Length || position > start && char.IsDigit(series[position - 1]) && IsValueTerminator(series[position]))
            {
                this.ParseToken(series, start, position, seriesIndex, valueIndex, result);
                valueIndex++;
                start = position;
            }

            position++;
        }
    }

    private static bool IsValueTerminator(char value)
    {
        if (char.IsDigit(value))
            return false;

        return value != '.' && value != 'E' && value != 'e';

    }

    private static int CountSeries(string data)
    {
        if (string.IsNullOrEmpty(data))
            return 0;

        int count = 1;
        foreach (char c in data)
            if (c == ',')
                count++;

        return count;
    }

    private void InitializeModes(hut result)
    {
        int count = result.bvhp().endb().dqpx().cohu().Count;

        valueModes = new gbl[count];
        accumulatedValues = new float[count];

        for (int i = 0; i < count; i++)
        {
            valueModes[i] = gbl.ahjh;
            accumulatedValues[i] = 0;
        }
    }

    private void ParseToken(string series, int start, int end, int seriesIndex, int valueIndex, hut result)
    {
        string token = series.Substring(start, end - start).Trim();
        float value = 0;
        bool done = false;
        for (int i = 0; i < token.Length; i++)
        {
            if (done)
                break;
            char current = token[i];
            char lower = char.ToLower(current);
            switch (lower)
            {
                case '*':
                    // value is still 0 at this point, so '*' stores zero under the slot's current
                    // mode.
                    this.SetValue(seriesIndex, valueIndex, result, value);
                    done = true;
                    break;
                case 't':
                    ((gyw)result.bvhs()[valueIndex])[seriesIndex] = true;
                    done = true;
                    break;
                case 'f':
                    ((gyw)result.bvhs()[valueIndex])[seriesIndex] = false;
                    done = true;
                    break;
                case '"':
                    valueModes[valueIndex] = gbl.ahjg;
                    break;
                case '\'':
                    valueModes[valueIndex] = gbl.ahjf;
                    break;
                case '!':
                    valueModes[valueIndex] = gbl.ahjh;
                    break;
                default:
                    // Other characters are skipped; the first digit or minus sign parses the rest
                    // of the token as the number.
                    if (char.IsDigit(current) || current == '-')
                    {
                        value = FormatHelper.ParseFloat(token.Substring(i));
                        this.SetValue(seriesIndex, valueIndex, result, value);
                        done = true;
                    }

                    break;
            }
        }
    }

    private void SetValue(int seriesIndex, int valueIndex, hut result, float value)
    {
        FloatBuffer buffer = (FloatBuffer)result.bvhs()[valueIndex];
        // Example with buffer[seriesIndex - 1] = 10 and a value of 2 in each series: ahjf keeps
        // the step at 2, giving 12 and then 14, while ahjg adds to the step each time, giving 12
        // and then 16.
        switch (valueModes[valueIndex])
        {
            case gbl.ahjf:
                accumulatedValues[valueIndex] = value;
                buffer[seriesIndex] = buffer[seriesIndex - 1] + accumulatedValues[valueIndex];
                return;
            case gbl.ahjg:
                accumulatedValues[valueIndex] = accumulatedValues[valueIndex] + value;
                buffer[seriesIndex] = buffer[seriesIndex - 1] + accumulatedValues[valueIndex];
                return;
            case gbl.ahjh:
                // Plain mode stores the value unchanged and clears the running step, so a later
                // cumulative marker starts again from zero.
                accumulatedValues[valueIndex] = 0;
                buffer[seriesIndex] = value;
                return;
            default:
                throw new mvq(StringTable.cgza(1247135990));
        }
    }
}
