/*
 * When the character is 'a' or 'A' (the | 0x20 lowercases an ASCII letter before the compare with
 * 97), it flushes pending text from start and appends a fixed td tag. It then skips the rest of
 * that letter run, sets state.aefq and returns -index - 1; for "aaB" at index 0 that gives -3.
 * Every other character, and every escaped one, goes to CharScanner.bdfn.
 */
using System.Text;
internal sealed class HourFormatter : TokenMatcher
{
    public override int ConsumeText(char[] chars, int index, int end, int start, StringBuilder builder, ConverterState state)
    {
        if ((chars[index] | 0x20) == 97)
        {
            if (start < index)
            {
                builder.Append(chars, start, index - start);
            }
            builder.Append("<td ss:StyleID=\"ac\">");
            index++;
            while (index < end && (chars[index] | 0x20) == 97)
            {
                index++;
            }
            state.aefq = 17;
            return -index - 1;
        }
        return CharScanner.bdfn(chars, index, end, start, builder);
    }
    public override int ConsumeEscaped(char[] chars, int index, int end, int start, StringBuilder builder, ConverterState state)
    {
        return CharScanner.bdfn(chars, index, end, start, builder);
    }
}
