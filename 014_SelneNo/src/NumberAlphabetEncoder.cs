/*
 * Turns an integer into a name by writing it in a positional base equal to the number of symbols
 * in the source list, using each symbol as a digit. Zero maps to the first symbol, negatives get a
 * leading "-", and a one-symbol list defers to the fallback reader.
 */
using System.Text;

internal sealed class NumberAlphabetEncoder : FontSourceReader
{
    public override string GetNameForCode(int value)
    {
        if (value == 0)
            return GetSource().cdmk()[0];

        var generateds = false;
        // Widened to long so that negating int.MinValue does not overflow.
        var num = (long) value;

        if (num < 0L)
        {
            generateds = true;
            num *= -1L;
        }

        var expected = new StringBuilder();

        var count = GetSource().cdmk().Count;
        if (count == 1)
            return GetSource().GetFallback().GetNameForCode(value);

        while (num != 0L)
        {
            // Digits are prepended, least significant first: with symbols a, b, c and value 5, 5 %
            // 3 = 2 gives "c", then 1 % 3 = 1 gives "bc".
            var index = (int) (num % count);
            expected.Insert(0, GetSource().cdmk()[index]);
            num = (int) (num / count);
        }

        if (generateds)
            expected.Insert(0, "-");

        return expected.ToString();
    }
}
