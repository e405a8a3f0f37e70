/*
 * Tracks which character codes from 0 to MaxCharCode appear in text, along with the lowest and
 * highest used code, and writes that range as an indexed record. Reset or AddUsedChars fill the
 * flags. Write then calls WriteBody, which builds a fresh LabelElement holding one value per code
 * in the range, and afterwards writes that element and the range table. The flags array must first
 * be set through SetCharFlags with room for MaxCharCode + 1 entries.
 */
using System.Text;

internal abstract class CharacterClassTable : TextStyleBase
{
    internal abstract string GetName();

    /// <summary>
    /// Static and writable, so one value applies to every instance. It is both the top code that
    /// Reset marks and the cutoff above which AddUsedChars ignores characters.
    /// </summary>
    internal static int MaxCharCode = 255;

    private bool[] charFlags;

    private char minChar;

    private char maxChar;

    private HeaderWriter6 rangeTable;

    private LabelElement entry;

    /// <summary> Marks every character up to the maximum code as used</summary>
    internal virtual void Reset()
    {
        // The range is set to 0 through MaxCharCode before the loop, because the loop uses maxChar
        // as its bound.
        minChar = '\0';
        maxChar = (char)MaxCharCode;
        for (int i = 0; i <= maxChar; i++)
        {
            charFlags[i] = true;
        }
    }

    /// <summary> Marks the characters of the string as used</summary>
    internal virtual void AddUsedChars(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // Codes above MaxCharCode have no flag slot and are dropped. With the value 255, 'Ā'
            // (256) is skipped.
            if (c > MaxCharCode)
            {
                continue;
            }
            GetCharFlags()[c] = true;
            if (c < GetMinChar())
            {
                SetMinChar(c);
            }
            if (c > GetMaxChar())
            {
                SetMaxChar(c);
            }
        }
    }

    public override void Write(OffsetTableWriter writer)
    {
        // WriteBody must run first, because it creates the entry that the next line writes.
        WriteBody(writer);
        entry.Write(writer);
        rangeTable.Write(writer);
    }

    internal string ToDisplayString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append('[');
        // For min 'A' and max 'C' with only 'A' and 'C' used, this produces "[wA 0 wC]", where wA
        // and wC are the start offsets from the font catalog converted to pixels.
        for (char c = minChar; c <= maxChar; c++)
        {
            if (charFlags[c])
            {
                CharacterInfo info = metrics.GetCatalog().GetCharInfo(c);
                stringBuilder.Append(ToPixels(info.GetStartOffset()));
            }
            else
            {
                stringBuilder.Append('0');
            }
            if (c < maxChar)
            {
                stringBuilder.Append(' ');
            }
        }
        stringBuilder.Append(']');
        return stringBuilder.ToString();
    }

    protected void WriteBody(OffsetTableWriter writer)
    {
        writer.WriteRecord(this);
        writer.WriteOpenMarker();
        writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922784977));
        writer.WriteEntry(ResourceStrings2.GetString(-922785159), GetName());
        writer.WriteEntry(ResourceStrings2.GetString(-922783781), string.Format(ResourceStrings2.GetString(-922784973), fontName));
        writer.WriteEntry(ResourceStrings2.GetString(-922783116), GetMinChar());
        writer.WriteEntry(ResourceStrings2.GetString(-922783165), GetMaxChar());
        // Every call builds a new entry from the current flags and replaces any earlier one.
        // rangeTable must already be set for the index on the next lines.
        SetEntry(new LabelElement(document, ToDisplayString()));
        writer.WriteEntry(ResourceStrings2.GetString(-922783149), GetEntry().FormatIndex());
        writer.WriteEntry(ResourceStrings2.GetString(-922783864), GetRangeTable().FormatIndex());
        writer.WriteEntry(ResourceStrings2.GetString(-922783195), ResourceStrings2.GetString(-922783179));
        writer.WriteCloseMarker();
        writer.WriteFooter();
    }

    protected bool[] GetCharFlags()
    {
        return charFlags;
    }

    protected void SetCharFlags(bool[] value)
    {
        charFlags = value;
    }

    protected char GetMinChar()
    {
        return minChar;
    }

    protected void SetMinChar(char value)
    {
        minChar = value;
    }

    protected char GetMaxChar()
    {
        return maxChar;
    }

    protected void SetMaxChar(char value)
    {
        maxChar = value;
    }

    protected LabelElement GetEntry()
    {
        return entry;
    }

    protected void SetEntry(LabelElement value)
    {
        entry = value;
    }

    protected HeaderWriter6 GetRangeTable()
    {
        return rangeTable;
    }

    protected void SetRangeTable(HeaderWriter6 value)
    {
        rangeTable = value;
    }
}
