/*
 * Turns a letter into its position in the alphabet and reports its case for the NumberFormatBase
 * base.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal sealed class LetterNumberConverter : NumberFormatBase
    {
        private static readonly string FormatName = StringTable2.Lookup(-2077089516);

        private static int LetterToNumber(string d)
        {
            d = d.ToUpper();
            // Only the first character counts after upper-casing. 'c' becomes 'C' (67), and 67 -
            // 64 = 3. An empty string throws IndexOutOfRangeException.
            return d[0] - 64;
        }

        internal LetterNumberConverter()
            : base(FormatName)
        { }

        protected override int ConvertToNumber(string d)
        {
            return LetterNumberConverter.LetterToNumber(d);
        }

        protected override ZenbeMex.NumberStyle GetNumberStyle(string d)
        {
            // Any first character that is not upper case, including a digit, is reported as
            // LowercaseLetter.
            if (!char.IsUpper(d[0]))
            {
                return ZenbeMex.NumberStyle.LowercaseLetter;
            }
            else
            {
                return ZenbeMex.NumberStyle.UppercaseLetter;
            }
        }
    }
}
