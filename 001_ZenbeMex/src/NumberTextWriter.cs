/*
 * Receives emitter callbacks from a render host and builds a string in which numbers are either
 * written out or replaced by single placeholder characters. The first literalCount numbers are
 * formatted literally, whether they come from fields or from digit runs in text. Each later number
 * becomes the character whose code is next in line, starting at firstCode, and two counters record
 * that code's number and style. Render creates the writer, lets the host emit into it, and returns
 * the text with both counters.
 */
using System;
using System.Text;
using ZenbeMex;

/// <summary>
/// Builds text in which numbers are written out or replaced by placeholder characters.
/// </summary>
internal sealed class NumberTextWriter : Emitter
{
    private readonly ScopeCounterSet counters;
    private readonly IEditableNameTree names;
    /// <summary>
    /// Counts the numbers still to be written literally; each WriteNumber call uses one, and at 0
    /// every further number becomes a placeholder.
    /// </summary>
    private int literalCount;
    private int nextCode;
    private readonly StringBuilder text;
    private readonly ChangeCounter numbers;
    private readonly ChangeCounter styles;

    internal NumberTextWriter(ScopeCounterSet counters, IEditableNameTree names, int literalCount, int firstCode)
    {
        this.counters = counters;
        this.names = names;
        this.literalCount = literalCount;
        nextCode = firstCode;
        text = new StringBuilder();
        numbers = new ChangeCounter();
        styles = new ChangeCounter();
    }

    internal static RangeResult Render(IRenderHost host, ScopeCounterSet counters, IEditableNameTree names, int literalCount, int firstCode)
    {
        NumberTextWriter writer = new NumberTextWriter(counters, names, literalCount, firstCode);
        host.Emit(writer);
        return new RangeResult(writer.text.ToString(), writer.numbers, writer.styles);
    }

    void Emitter.WriteField(string name)
    {
        string value = ((INameTree)names).GetValue(name, string.Empty);
        WriteDigits(value);
    }

    void Emitter.WriteField(string name, NumberStyle style)
    {
        int count = counters.GetStartCount(name);
        if (literalCount > 0)
        {
            WriteNumber(count, style);
            return;
        }

        WritePlaceholder(count, style);
    }

    void Emitter.WriteField(string name, string separator, NumberStyle style)
    {
        int[] counts = counters.GetEndCounts(name);
        // The first min(literalCount, count) numbers are literal and the rest are placeholders,
        // with the separator placed only between items. For example, counts 3, 1, 4 with
        // literalCount 2 and separator "." give "3.1." followed by one placeholder.
        int literals = Math.Min(literalCount, counts.Length);

        for (int i = 0; i < literals; i++)
        {
            WriteNumber(counts[i], style);
            if (i != counts.Length - 1)
            {
                text.Append(separator);
            }
        }

        for (int i = literals; i < counts.Length; i++)
        {
            WritePlaceholder(counts[i], style);
            if (i != counts.Length - 1)
            {
                text.Append(separator);
            }
        }
    }

    void Emitter.WriteText(string value)
    {
        WriteDigits(value);
    }

    private void WriteDigits(string value)
    {
        // Copies non-digit characters as they are and turns each digit run into a number in Arabic
        // style. With one literal left, "A12b3" gives "A12b" plus a placeholder for 3. A run too
        // large for an int makes Convert.ToInt32 throw.
        int index = 0;
        while (index < value.Length)
        {
            int start = index;
            for (; index < value.Length && StringHelper.IsDigit(value[index]); index++)
            {
            }

            int length = index - start;
            if (length > 0)
            {
                int number = Convert.ToInt32(value.Substring(start, length));
                if (literalCount > 0)
                {
                    WriteNumber(number, NumberStyle.Arabic);
                }
                else
                {
                    WritePlaceholder(number, NumberStyle.Arabic);
                }
            }

            while (index < value.Length && !StringHelper.IsDigit(value[index]))
            {
                text.Append(value[index]);
                index++;
            }
        }
    }

    private void WriteNumber(int number, NumberStyle style)
    {
        string formatted = NumberFormatter2.Format(number, style, true);
        text.Append(formatted);
        literalCount--;
    }

    private void WritePlaceholder(int number, NumberStyle style)
    {
        // The code itself is the placeholder character, and both counters map it to its number and
        // style.
        text.Append((char)nextCode);
        numbers.Add(nextCode, number);
        styles.Add(nextCode, (int)style);
        nextCode++;
    }
}
