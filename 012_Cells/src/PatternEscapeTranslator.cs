/*
 * Translates single pattern letters between two letter sets in both directions and copies other
 * text through. Each handled case first appends the pending unchanged text from cleared up to
 * left, then appends the replacement, stores a token in the scan state and returns a negative
 * index. Unhandled characters go to CharRunScanner.Scan.
 */
using System.Text;

internal sealed class PatternEscapeTranslator : EscapeScannerBase
{
    public override int TranslateForward(char[] chars, int left, int right, int cleared,
        StringBuilder dstBuffer, ScanState state)
    {
        // Forward mapping: G and g become d, and A and a become y, lowercase whatever the input
        // case. D, d, Y and y are kept but escaped with a backslash so they stay literal.
        switch (chars[left])
        {
            case 'G':
            case 'g':
                // Characters from cleared up to left have not been copied yet, so they are
                // appended before the replacement. When cleared equals left, nothing is pending.
                if (cleared < left)
                {
                    dstBuffer.Append(chars, cleared, left - cleared);
                }

                dstBuffer.Append('d');
                state.nextTagToken = 19;
                // -left - 2 equals ~(left + 1), so the caller can recover the index just past the
                // consumed letter with ~. For left 5, the method returns -7.
                return -left - 2;

            case 'A':
            case 'a':
                if (cleared < left)
                {
                    dstBuffer.Append(chars, cleared, left - cleared);
                }

                dstBuffer.Append('y');
                state.nextTagToken = 17;
                return -left - 2;

            case 'D':
            case 'd':
            case 'Y':
            case 'y':
                if (cleared < left)
                {
                    dstBuffer.Append(chars, cleared, left - cleared);
                }

                dstBuffer.Append('\\');
                dstBuffer.Append(chars[left]);
                state.nextTagToken = 48;
                return -left - 2;

            default:
                return CharRunScanner.Scan(chars, left, right, cleared, dstBuffer);
        }
    }

    public override int TranslateBackward(char[] chars, int left, int right, int cleared,
        StringBuilder dstBuffer, ScanState state)
    {
        // Backward mapping: Y and y become a, D and d become g, A and a are escaped, and G and g
        // become x. A forward then backward pass maps g to d and back to g.
        switch (chars[left])
        {
            case 'Y':
            case 'y':
                if (cleared < left)
                {
                    dstBuffer.Append(chars, cleared, left - cleared);
                }

                dstBuffer.Append('a');
                state.nextTagToken = 17;
                return -left - 2;

            case 'D':
            case 'd':
                if (cleared < left)
                {
                    dstBuffer.Append(chars, cleared, left - cleared);
                }

                dstBuffer.Append('g');
                state.nextTagToken = 19;
                return -left - 2;

            case 'A':
            case 'a':
                if (cleared < left)
                {
                    dstBuffer.Append(chars, cleared, left - cleared);
                }

                dstBuffer.Append('\\');
                dstBuffer.Append(chars[left]);
                state.nextTagToken = 48;
                return -left - 2;

            case 'G':
            case 'g':
                if (cleared < left)
                {
                    dstBuffer.Append(chars, cleared, left - cleared);
                }

                dstBuffer.Append('x');
                state.nextTagToken = 20;
                return -left - 2;

            default:
                return CharRunScanner.Scan(chars, left, right, cleared, dstBuffer);
        }
    }
}
