/*
 * Estimates a relative width for a format token. v switches on the token text and maps digit
 * placeholders to a factor table, indexed by how many later placeholder tokens there are. Long day
 * and month names become 0 or 1, and fixed codes become constants. d passes that width to YJ.Y and
 * negates the result.
 */
namespace ZenbeMex
{
    internal static class zCK
    {
        internal static bool d(dC4 token) { return !YJ.Y(v(token)); }
        internal static double v(dC4 token)
        {
            switch (token.ZCriFu())
            {
                case "0": return GetDigitWidth(token);
                case "1": return GetWidthFactor(1);
                case "2": return GetWidthFactor(2);
                case "3": return GetWidthFactor(3);
                case "4": return GetWidthFactor(4);
                case "5": return GetWidthFactor(5);
                case "dddd": case "ddd": case "mmmm": case "man": return GetDateWidth(token);
                case "mm": case "ss": case "am/pm": case "dd": case "d": case "yy": case "yyyy":
                    return 1;
                case "tt": return token.ZCriFN() ? 0 : 1;
                case "%": return 0.5;
                default: return 0;
            }
        }
        private static double GetDigitWidth(dC4 token)
        {
            int count = 0;
            // The loop checks every later token, not only adjacent ones, and stops at five, so
            // count stays within 0..5 and indexes the six-entry table; for example "0" followed by
            // "#", "#" and "." gives count 3 and a factor of 1.33.
            for (ZCr next = token.ZCriFd(); next != null && count < 5; next = next.ZCriFd())
            {
                if (next.ZCriFu() == "#" || next.ZCriFu() == "?" || next.ZCriFu() == "0" || next.ZCriFu() == ".") { count++; }
            }
            return GetWidthFactor(count);
        }
        private static double GetWidthFactor(int index)
        {
            double[] factors = new double[] { 0.67, 0.83, 1.0, 1.33, 1.67, 2.33 };
            // An index outside the table falls back to 1.0.
            if (index < 0 || index >= factors.Length) { return 1.0; }
            return factors[index];
        }
        private static double GetDateWidth(dC4 token)
        {
            bool found = false;
            for (ZCr next = token.ZCriFd(); next != null && !found; next = next.ZCriFd())
            {
                if (next.ZCriFu() == "mmmm" || next.ZCriFu() == "man" || next.ZCriFu() == "ddd" || next.ZCriFu() == "dddd") { found = true; }
            }
            // A token such as "dddd" weighs 1 unless some later token is also a long day or month
            // name, in which case it weighs 0.
            return found ? 0 : 1;
        }
    }
}
