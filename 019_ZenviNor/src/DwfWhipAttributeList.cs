/*
 * Parses a bracketed list of text attribute items from a WHIP stream and stores them as
 * DwfWhipResourceAttribute entries. After the base read and a length read, the current token must
 * be '('. Streams with a build number below 37 hold a single item: one string read as the
 * character, with an empty angle string, stored at index 0. Newer streams are read byte by byte
 * until a closing ')'. Along the way, bare ids and quoted strings only update the pending values,
 * while each '(' id string string ')' group adds an item.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

/// <summary>
/// Represents Text attribute
/// </summary>
internal sealed class DwfWhipAttributeList : DwfWhipAttribute
{
    private readonly List<DwfWhipResourceAttribute> items;
    /// <summary>
    /// Initializes a new instance of the <see cref="DwfWhipAttributeList"/> class.
    /// </summary>
    public DwfWhipAttributeList()
    {
        this.items = new List<DwfWhipResourceAttribute>(2);
    }

    /// <summary>
    /// Build number at which the multi-item form starts; older builds take the single-item branch.
    /// </summary>
    private static readonly int minimumListVersion = (37);
    /// <summary>
    /// Index that AddItem rejects.
    /// </summary>
    private static readonly int invalidIndex = (-255);

    public DwfWhipResourceAttribute[] GetItems()
    {
        return this.items.ToArray();
    }

    public void AddItem(DwfWhipResourceAttribute item)
    {
        // Throws before the item is added, so the list never holds an item with this index.
        if (item.GetIndex() == invalidIndex)
            throw new Exception("char name cannot be InvalidCharName");
        this.items.Add(item);
    }

    internal override void Read(WhipReader whipReader, IWhipDataReader reader)
    {
        base.Read(whipReader, reader);
        reader.ReadLength();
        if (whipReader.GetTokenKind() != ObjectKind.OpenRoundBracket)
        {
            throw new Exception("'(' expected after Text code");
        }

        if (reader.GetHeader().GetVersion().GetBuildNumber() < minimumListVersion)
        {
            reader.SkipWhitespace();

            var textChar = new DwfString();
            textChar.Read(reader);
            var angleString = new DwfString();
            whipReader.WriteTo(reader);
            var attribute = new DwfWhipResourceAttribute(0, textChar, angleString);
            this.AddItem(attribute);
        }
        else
        {
            int charIndex = 0;
            DwfString charString = new DwfString();
            DwfString angleString = new DwfString();
            for (; ; )
            {
                reader.SkipWhitespace();
                byte[] next = reader.ReadBytes(1);
                // Only one byte is converted, so each byte maps to the char with the same code.
                char nextChar = Convert.ToChar(next[0]);
                if (nextChar == '(')
                {
                    charIndex = reader.ReadId();

                    charString = new DwfString();
                    charString.Read(reader);

                    angleString = new DwfString();
                    angleString.Read(reader);

                    //check for ')'
                    next = reader.ReadBytes(1);
                    nextChar = Convert.ToChar(next[0]);
                    if (nextChar != ')')
                        throw new Exception("')' expected after Text attribute element");

                    DwfWhipResourceAttribute attribute = new DwfWhipResourceAttribute(charIndex, charString, angleString);
                    this.AddItem(attribute);
                }
                else if (nextChar == ')')
                {
                    // The closing ')' is written back into the reader instead of being consumed by
                    // this loop.
                    reader.WriteBytes(next);
                    break;
                }
                else if (nextChar == '\'')
                {
                    // A quote starts a bare string. The quote byte is pushed back so that
                    // DwfString.Read sees it. The string replaces charString, but no item is
                    // added.
                    reader.WriteBytes(next);

                    //if char is a string
                    charString = new DwfString();
                    charString.Read(reader);
                    whipReader.WriteTo(reader);
                }
                else// unsigned integer
                {
                    // Any other byte begins an unsigned id. The byte is pushed back so the whole
                    // id can be read, which updates charIndex without adding an item.
                    reader.WriteBytes(next);
                    charIndex = reader.ReadId();
                }
            }

            whipReader.WriteTo(reader);
        }
        // Set on both version paths once parsing ends without an exception.
        this.IsMaterialized = true;
    }
}
