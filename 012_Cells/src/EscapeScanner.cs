using System.Text;


/// <summary>
/// Negative results encode the next position as -(next) - 1, e.g. a '!' at index 4 returns -6,
/// meaning resume at 5.
/// </summary>
internal sealed class EscapeScanner : EscapeScannerBase
{
    public override int ScanEscape(char[] chars, int index, int length, int pending, StringBuilder output, ScanState state)
    {
        char current = chars[index];
        switch (current)
        {
            case '!':
                // Any plain characters pending since the last escape are flushed before the
                // replacement is appended.
                if (pending < index)
                {
                    output.Append(chars, pending, index - pending);
                }
                output.Append('\\');
                return -index - 2;
            case 'R':
            case 'r':
                if (pending < index)
                {
                    output.Append(chars, pending, index - pending);
                }
                output.Append(StringTable.buhs(-1669581586));
                index = index + 1;
                // `c | ' '` folds 'R' to 'r', so a run of either case is consumed and emits the
                // replacement only once. For example, "rRx" starting at 0 stops at 2 and returns
                // -3.
                while (index < length && (chars[index] | ' ') == 114)
                {
                    index++;
                }
                state.avwa = 17;
                return -index - 1;
            default:
                return CharRunScanner.usa(chars, index, length, pending, output);
        }
    }

    public override int ScanPlain(char[] chars, int index, int length, int pending, StringBuilder output, ScanState state)
    {
        return CharRunScanner.usa(chars, index, length, pending, output);
    }
}
