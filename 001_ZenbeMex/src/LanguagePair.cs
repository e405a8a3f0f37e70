/*
 * Parses a byte block into at most two language strings. After a 4-byte header the data is a run
 * of records, each a 16-bit kind, a 16-bit length and a payload; kind 0 fills the primary language
 * and kind 2 the secondary one, and a later record of the same kind overwrites an earlier one.
 */
using System;
using System.Text;

internal sealed class LanguagePair
{
    private readonly string primaryLanguage;

    private readonly string secondaryLanguage;

    private LanguagePair(string language, string bidiLanguage)
    {
        primaryLanguage = language;
        secondaryLanguage = bidiLanguage;
    }

    internal static LanguagePair ParseLanguages(byte[] data, Encoding encoding)
    {
        if (data == null)
        {
            return new LanguagePair(null, null);
        }

        string language = null;
        string bidiLanguage = null;
        int offset = 4;
        while (offset < data.Length)
        {
            // Stops unless at least one byte follows the record header; e.g. with 12 bytes, a
            // header at offset 8 is not read.
            if (offset + 4 >= data.Length)
            {
                break;
            }

            int kind = ReadInt16(data, offset);
            int length = ReadInt16(data, offset + 2) & 0xFFFF;
            offset += 4;
            if (kind != 0 && kind != 2)
            {
                offset += length;
                continue;
            }

            if (offset + length > data.Length)
            {
                break;
            }

            if (length > 0)
            {
                // The last payload byte is left out, so a length of 4 decodes 3 bytes; text
                // failing UrlHelper.dnik after lowercasing is dropped.
                string text = encoding.GetString(data, offset, length - 1).ToLowerInvariant();
                if (UrlHelper.dnik(text))
                {
                    if (kind == 0)
                    {
                        language = text;
                    }
                    else
                    {
                        bidiLanguage = text;
                    }
                }
            }

            offset += length;
        }

        return new LanguagePair(language, bidiLanguage);
    }

    internal string PrimaryLanguage()
    {
        return primaryLanguage;
    }

    internal string SecondaryLanguage()
    {
        return secondaryLanguage;
    }

    private static int ReadInt16(byte[] data, int offset)
    {
        // BitConverter reads in the machine's byte order.
        return BitConverter.ToInt16(data, offset);
    }
}
