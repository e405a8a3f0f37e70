/// <summary>
/// Percent-escapes a string one character at a time. A state counter tracks the position inside a
/// %XX sequence. With excludeSharp set, each character outside a sequence becomes the %XX form of
/// its UTF-8 bytes. Otherwise sequences are decoded unless IsChar keeps them, and only the
/// characters IsChar selects are escaped.
/// </summary>
internal static class UriBuilder
{
    internal static string Escape(string unescaped, bool excludeSharp)
    {
        int state = 0;
        bool foundEscapedChar = false;
        // Bounding i by length keeps the three-character window of IsHexEncoding inside the
        // string. For a length of 5, only i from 0 to 2 qualify.
        int length = unescaped.Length - 2;
        System.Text.StringBuilder valueStr = new System.Text.StringBuilder();
        for (int i = 0; i < unescaped.Length; i++)
        {
            char current = unescaped[i];
            if (char.IsHighSurrogate(current) && i + 1 < unescaped.Length && char.IsLowSurrogate(unescaped[i + 1]))
            {
                // A surrogate pair is encoded as one character so its UTF-8 bytes stay whole.
                byte[] pairBytes = System.Text.Encoding.UTF8.GetBytes(unescaped.Substring(i, 2));
                foreach (byte b in pairBytes)
                {
                    valueStr.Append(System.Uri.HexEscape((char)b));
                }
                i++;
                continue;
            }
            bool isHexEncodedChar = state > 0 || i < length && System.Uri.IsHexEncoding(unescaped, i);
            if (excludeSharp)
            {
                // With excludeSharp set, every character outside a sequence is escaped. For
                // example, "a," becomes "%61%2C".
                UriBuilder.Escape(valueStr, current, !isHexEncodedChar);
            }
            else
            {
                string hexString = string.Empty;
                if (isHexEncodedChar && state == 0)
                {
                    hexString = unescaped.Substring(i, 3);
                }
                foundEscapedChar = UriBuilder.Escape(valueStr, current, hexString, state, isHexEncodedChar, foundEscapedChar);
            }

            if (isHexEncodedChar)
            {
                // The state moves 0, 1, 2 across the '%' and its two digits, then returns to 0.
                // For "%41" it goes 1, 2, 0.
                state = state < 2 ? ++state : 0;
            }
            
            // The flag is cleared when a sequence ends, so the sequence's kept form does not
            // affect the next character.
            foundEscapedChar = foundEscapedChar && state > 0;
        }
        return valueStr.ToString();
    }

    /// <summary>
    /// A hex escaped sequence is unescaped, unless the character it stands for must stay escaped;
    /// then the sequence is kept as it is. Characters outside such a sequence are escaped when needed.
    /// </summary>
    static bool Escape(System.Text.StringBuilder valueStr, char currentChar, string hexString, int state, bool isHexEncodedChar, bool foundEscapedChar)
    {
        if (!isHexEncodedChar || foundEscapedChar)
        {
            bool isEscaped = UriBuilder.IsChar(currentChar);
            UriBuilder.Escape(valueStr, currentChar, isEscaped);
        }
        else
        {
            if (state == 0)
            {
                int offset = 0;
                // For example, "%41" decodes to 'A', which is written alone, and its digits are
                // dropped. "%2C" decodes to ',', so the sequence is kept as written.
                char c = System.Uri.HexUnescape(hexString, ref offset);    
                foundEscapedChar = UriBuilder.IsChar(c);
                c = foundEscapedChar ? currentChar : c;
                UriBuilder.Escape(valueStr, c, false);
            }
        }

        return foundEscapedChar;

    }

    /// <summary>
    /// True for code points above 127 and for ',' and ';'.
    /// </summary>
    private static bool IsChar(char c)
    {
        return (c > 127) || (c == ',') || (c == ';');
    }

    static void Escape(System.Text.StringBuilder valueStr, char currentChar, bool isEscaped)
    {
        if (isEscaped)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(currentChar.ToString());
            foreach (byte b in bytes)
            {
                valueStr.Append(System.Uri.HexEscape((char)b));
            }
        }
        else
        {
            valueStr.Append(currentChar);
        }
    }
}
