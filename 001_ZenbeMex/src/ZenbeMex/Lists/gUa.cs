using System.Text;

namespace ZenbeMex.Lists
{
    /// <summary>
    /// Turns a string into scrambled character codes with a check value appended.
    /// </summary>
    internal static class gUa
    {
        /// <summary>
        /// Scrambles a string and returns its character codes followed by a check value.
        /// </summary>
        /// <param name="s">The string to convert.</param>
        /// <returns>The character codes of the scrambled string with the check value as the last element.</returns>
        internal static int[] Create(string s)
        {
            // Null input gives null and empty input gives an empty array, with no check value in
            // either case.
            if (s == null) return null;
            if (s.Length == 0) return new int[0];

            StringBuilder builder = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                // Each character is XORed with a key character chosen by position modulo 8, so the
                // key repeats every eight characters.
                builder.Append((char)(s[i] ^ YFP.O(-745918364)[i % 8]));
            }
            s = builder.ToString();

            int[] c = new int[s.Length + 1];
            // The check value starts from the length and then adds each scrambled code modulo 97,
            // so it always lies in 0 to 96. For scrambled codes 100 and 5 it is (2 + 100) % 97 =
            // 5, then (5 + 5) % 97 = 10.
            int control = s.Length % 97;

            for (int n = 0; n < s.Length; n++)
            {
                c[n] = s[n];
                control = (control + s[n]) % 97;
            }

            c[s.Length] = control;

            return c;
        }
    }
}
