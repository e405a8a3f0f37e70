/*
 * Fills an ozl character mapping from text held in a ByteReader3. The constructor picks the
 * mapping object from the CharsetKind and checks the reader's etwy() data. It then parses at once,
 * so GetEncoding returns whatever mappings were read as soon as construction ends. Parse scans
 * from offset 0. At each of three section keywords it hands ReadSection that keyword's length, its
 * closing keyword and an entry reader, and the entry reader adds mappings through dhnj.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed partial class EncodingMapReader
{
    private readonly ByteReader3 reader;
    private readonly ozl encoding;

    internal EncodingMapReader(ByteReader3 reader) : this(reader, CharsetKind.Default)
    {
    }

    internal EncodingMapReader(ByteReader3 reader, CharsetKind kind)
    {
        this.reader = reader;
        // psv is stored in the ozl field, so every kind other than Default gets the psv variant.
        encoding = kind == CharsetKind.Default ? new ozl() : new psv();
        // A null etwy() skips this check. Otherwise a matching key in bcix() stops construction
        // before any parsing.
        if (this.reader.etwy() != null && this.reader.etwy().bcix().ContainsKey(StringTable2.Lookup(-2077087159)))
            throw new NotImplementedException(StringTable2.Lookup(-2077087109));
        Parse();
    }

    internal ozl GetEncoding()
    {
        return encoding;
    }

    private void Parse()
    {
        reader.etwx(0L);
        while (!reader.zrt())
        {
            reader.etxb();
            if (reader.etwx(StringTable2.Lookup(-2077087076), true, false))
            {
                ReadSection(19, StringTable2.Lookup(-2076934516), ReadCodespaceRange);
            }
            else if (reader.etwx(StringTable2.Lookup(-2077087046), true, false))
            {
                ReadSection(12, StringTable2.Lookup(-2077087057), ReadBfRange);
            }
            else if (reader.etwx(StringTable2.Lookup(-2077087010), true, false))
            {
                ReadSection(11, StringTable2.Lookup(-2076965670), ReadBfChar);
            }
            else
            {
                // No keyword starts here, so the scan steps one position; this keeps it moving
                // forward.
                reader.etwx(reader.etwx() + 1L);
            }
        }
    }

    /// <summary>
    /// Skips keywordLength characters, so each caller's number must equal its keyword's length. It
    /// then reads entries until the closing keyword, a second stop keyword or the end of input. The
    /// closing keyword is skipped only if it was found. Any of the listed exceptions ends just this
    /// section and keeps the entries already added. Parse then resumes from wherever the reader
    /// stopped.
    /// </summary>
    private void ReadSection(int keywordLength, string endKeyword, Action readEntry)
    {
        try
        {
            reader.etwx(reader.etwx() + keywordLength);
            reader.etxb();
            while (!reader.etwx(endKeyword, true, false) && (!reader.etwx(StringTable2.Lookup(-2076934476), true, false) && !reader.zrt()))
                readEntry();
            if (!reader.etwx(endKeyword, true, false))
                return;
            reader.etwx(reader.etwx() + endKeyword.Length);
        }
        catch (Exception ex) when (ex is InvalidOperationException || ex is NullReferenceException || ex is ArgumentException || ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is IndexOutOfRangeException)
        {
        }
    }

    private void ReadCodespaceRange()
    {
        reader.etxb();
        string str1 = ejqj();
        string str2 = ejqj();
        // Only the first character of each bound is used. An empty string throws, and ReadSection
        // absorbs the exception.
        GetEncoding().dhnj(str1[0], str2[0]);
        reader.etxb();
    }

    private void ReadBfRange()
    {
        char num1 = ejqj()[0];
        char num2 = ejqj()[0];
        if (reader.etwx('['))
        {
            reader.etwx(reader.etwx() + 1L);
            ReadRangeArray(num1, num2);
            reader.etwx(reader.etwx() + 1L);
        }
        else
            ejqg(num1, num2);
        reader.etxb();
    }

    private void ReadRangeArray(char first, char last)
    {
        for (long num = first; num <= last; ++num)
        {
            string str = ejqj();
            GetEncoding().dhnj((char) num, str);
        }
    }

    private void ReadBfChar()
    {
        string from = ejqj();
        if (reader.etwx('/'))
        {
            string key = ReadName();
            Dictionary<string, int> symbols = Placeholder4.erhi;
            // A name that is not in Placeholder4.erhi adds no mapping.
            if (symbols.ContainsKey(key))
            {
                char ch = (char) symbols[key];
                GetEncoding().dhnj(from[0], ch.ToString());
                return;
            }
        }
        else
        {
            string to = ejqj();
            GetEncoding().dhnj(from[0], to);
        }
    }

    private string ReadName()
    {
        StringBuilder stringBuilder = new StringBuilder();
        reader.etwx(reader.etwx() + 1L);
        while (reader.etxg())
            stringBuilder.Append((char) reader.zrv());
        reader.etxb();
        return stringBuilder.ToString();
    }
}
