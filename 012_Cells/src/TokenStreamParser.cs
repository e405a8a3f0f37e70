/*
 * Reads entries from a TokenReader into the workbook's item store. ReadAllEntries checks the root,
 * takes its space-preservation setting and turns each child with the entry name into a
 * CellStyleRef numbered by position, while ReadEntry reads one record and reuses a store item when
 * AddItem returns one. ReadRecord collects text, runs with a one-letter name and longer-named
 * range elements, then builds a plain CellStyleRef, a RelocatableSection with a run table, or an
 * ExtendedRecord with a DataBlock2. Each text read turns whitespace preservation on from the
 * inherited flag or the element's own attribute, and off afterwards.
 */
using System;
using System.Collections;
using System.Text;

#nullable disable
internal sealed class TokenStreamParser
{
    private ParserContext2 context;
    private IItemStore store;
    private int count;
    /// <summary>
    /// Set from the root in ReadAllEntries and reused by ReadEntry, so ReadEntry before any
    /// ReadAllEntries uses false.
    /// </summary>
    private bool preserveSpace;

    internal TokenStreamParser(ParserContext2 context)
    {
        this.context = context;
        this.store = this.context.bdhs.apnn().bctj;
    }

    internal void ReadAllEntries(TokenReader reader)
    {
        // An invalid or empty root reads nothing and leaves count as it was.
        if (!this.IsValidStart(reader) || reader.ajig())
            return;
        this.preserveSpace = TokenStreamParser.IsSpacePreserved(reader);
        // Numbering restarts at 0 on every call.
        this.count = 0;
        reader.ajhq();
        ProcessStep step = this.context.bdhs.apmv;
        while (NodeLookup.ReadToElement(reader))
        {
            // A true result from ValidateAt(50) stops reading before the next child, leaving the
            // rest unread.
            if (step.ValidateAt(50))
                break;
            if (reader.ajii() == StringPool.Lookup(-188017664))
            {
                CellStyleRef entry;
                // An empty element still becomes an empty entry and takes a number, keeping
                // numbers in step with element positions.
                if (reader.ajig())
                {
                    reader.ajhx();
                    entry = new CellStyleRef(string.Empty, 0);
                }
                else
                    entry = TokenStreamParser.ReadRecord(reader, this.context.bdhs.apnn(), this.context.bdja(), this.preserveSpace);
                entry.bjzy = this.count;
                this.store.SetName(entry);
                ++this.count;
            }
            else
                reader.ajhx();
        }
    }

    internal CellStyleRef ReadEntry(TokenReader reader)
    {
        CellStyleRef entry = TokenStreamParser.ReadRecord(reader, this.context.bdhs.apnn(), this.context.bdja(), this.preserveSpace);
        // When AddItem returns an existing item, its bjzx is raised and it is returned instead of
        // the new record; otherwise the new record is stored with bjzx 0.
        CellStyleRef existing = this.store.AddItem(entry);
        if (existing != null)
        {
            ++existing.bjzx;
            return existing;
        }
        this.store.SetItem(entry);
        entry.bjzx = 0;
        return entry;
    }

    private static void ReadParagraphProperties(TokenReader reader, DataBlock2 block, Hashtable fontIndexes)
    {
        // Attributes are read only when ajif() reports them; ajid follows the attribute loop and
        // ajhx always runs last.
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187998312))
                {
                    // An unknown font key leaves wrd unchanged; the two enumerated attributes
                    // ignore values outside their four pooled strings.
                    object obj = fontIndexes[(object) reader.ajho(1)];
                    if (obj != null)
                        block.wrd = (int) obj;
                }
                else if (name == StringPool.Lookup(-187748277))
                {
                    string str1 = reader.ajil();
                    if (str1 == StringPool.Lookup(-187748166))
                        block.wrf((MarkKind) 2);
                    else if (str1 == StringPool.Lookup(-187710533))
                        block.wrf((MarkKind) 0);
                    else if (str1 == StringPool.Lookup(-187867416))
                        block.wrf((MarkKind) 1);
                    else if (str1 == StringPool.Lookup(-187998599))
                        block.wrf((MarkKind) 3);
                }
                else if (name == StringPool.Lookup(-187747941))
                {
                    string str2 = reader.ajil();
                    if (str2 == StringPool.Lookup(-187998647))
                        block.wrf((AlignmentKind) 0);
                    else if (str2 == StringPool.Lookup(-187998687))
                        block.wrf((AlignmentKind) 1);
                    else if (str2 == StringPool.Lookup(-187998663))
                        block.wrf((AlignmentKind) 2);
                    else if (str2 == StringPool.Lookup(-187998706))
                        block.wrf((AlignmentKind) 3);
                }
            }
            reader.ajid();
        }
        reader.ajhx();
    }

    internal static CellStyleRef ReadRecord(TokenReader reader, Workbook3 workbook, Hashtable fontIndexes, bool preserveSpace)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return new CellStyleRef(string.Empty, 0);
        }
        string text = (string) null;
        // Run table: for run i, [2i] holds its start offset in the builder and [2i+1] its code;
        // length counts the stored runs.
        short[] numArray1 = (short[]) null;
        int length = 0;
        StringBuilder stringBuilder = (StringBuilder) null;
        short[] numArray3;
        DataBlock2 block = (DataBlock2) null;
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            // Elements are dispatched on the first character of their name only.
            switch (reader.ajii()[0])
            {
                case 'p':
                    if (block == null)
                        block = new DataBlock2();
                    TokenStreamParser.ReadParagraphProperties(reader, block, fontIndexes);
                    break;
                case 'r':
                    if (!reader.ajig())
                    {
                        // A one-letter name is a run; longer names beginning with 'r' are read as
                        // ranges.
                        if (reader.ajii().Length == 1)
                        {
                            if (stringBuilder == null)
                            {
                                stringBuilder = new StringBuilder();
                                numArray1 = new short[2];
                            }
                            else if (length * 2 >= numArray1.Length)
                            {
                                numArray3 = new short[length * 2 + 50];
                                Array.Copy((Array) numArray1, (Array) numArray3, numArray1.Length);
                                numArray1 = numArray3;
                            }
                            // ReadRun returns 0 when the run added no text, so such a run takes no
                            // slot.
                            int num2 = TokenStreamParser.ReadRun(reader, stringBuilder, length, numArray1, workbook, preserveSpace);
                            length += num2;
                            break;
                        }
                        if (block == null)
                            block = new DataBlock2();
                        // A range's default end uses the text read so far, length 0 if no 't'
                        // element came first.
                        RangeEntry2 range = TokenStreamParser.ReadRange(reader, text == null ? 0 : text.Length, preserveSpace);
                        block.wre.arje(range);
                        break;
                    }
                    reader.ajhx();
                    break;
                case 't':
                    if (!reader.ajig())
                    {
                        reader.ajjb(preserveSpace || TokenStreamParser.IsSpacePreserved(reader));
                        text = reader.ajia();
                        reader.ajjb(false);
                        break;
                    }
                    reader.ajhx();
                    break;
                default:
                    reader.ajhx();
                    break;
            }
        }
        // A block with no ranges is dropped, together with any paragraph properties read into it.
        if (block != null && block.wre.Count == 0)
            block = (DataBlock2) null;
        CellStyleRef entry;
        if (length == 0 && block == null)
        {
            if (text == null)
                text = string.Empty;
            entry = new CellStyleRef(text, 0);
        }
        else if (length == 1 && numArray1[1] == (short) -1 && block == null)
        {
            text = stringBuilder.ToString();
            entry = new CellStyleRef(text, 0);
        }
        else
        {
            byte[] numArray5 = (byte[]) null;
            if (length != 0)
            {
                int num3 = 0;
                int num4 = length;
                // A leading run with code -1 is left out of the byte table. Example: three runs
                // with a first code of -1 give num4 = 2, and runs 1 and 2 fill 8 bytes.
                if (numArray1[1] == (short) -1)
                {
                    --num4;
                    num3 = 1;
                }
                if (num4 > 0)
                {
                    // Each run becomes four little-endian bytes: start offset, then code.
                    numArray5 = new byte[num4 * 4];
                    for (int index = 0; index < num4; ++index)
                    {
                        short num5 = numArray1[num3 * 2];
                        short num6 = numArray1[num3 * 2 + 1];
                        ++num3;
                        int num7 = index * 4;
                        numArray5[num7] = (byte) num5;
                        numArray5[num7 + 1] = (byte) ((int) num5 >> 8);
                        numArray5[num7 + 2] = (byte) num6;
                        numArray5[num7 + 3] = (byte) ((int) num6 >> 8);
                    }
                }
                // With runs present the concatenated run text replaces any text from a 't'
                // element.
                text = stringBuilder.ToString();
            }
            // A block selects ExtendedRecord, whose byte table may be null; otherwise a byte table
            // selects RelocatableSection, and with neither the entry is plain.
            entry = block == null ? (numArray5 == null ? new CellStyleRef(text, 0) : (CellStyleRef) new RelocatableSection(text, numArray5, 0)) : (CellStyleRef) new ExtendedRecord(text, numArray5, (object) block);
        }
        return entry;
    }

    private static RangeEntry2 ReadRange(TokenReader reader, int textLength, bool preserveSpace)
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return (RangeEntry2) null;
        }
        RangeEntry2 range = new RangeEntry2();
        int num1 = 0;
        // Defaults cover the whole text; the stored length is end - start + 1, so start 2 and end
        // 5 give 4.
        int num2 = textLength - 1;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187998273))
                    num1 = reader.ajho(1);
                else if (name == StringPool.Lookup(-187998330))
                    num2 = reader.ajho(1);
            }
        }
        range.agiz = num1;
        range.agja = num2 - num1 + 1;
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajig())
                reader.ajhx();
            else if (reader.ajii()[0] == 't')
            {
                reader.ajjb(preserveSpace || TokenStreamParser.IsSpacePreserved(reader));
                string text = reader.ajia();
                reader.ajjb(false);
                // With several 't' children, the last one's text is kept.
                range.agjb = text;
            }
            else
                reader.ajhx();
        }
        return range;
    }

    private static int ReadRun(
      TokenReader reader,
      StringBuilder builder,
      int runIndex,
      short[] runs,
      Workbook3 workbook,
      bool preserveSpace)
    {
        if (reader.ajig())
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187964627));
        // The builder length before this run becomes the run's start offset.
        short length = (short) builder.Length;
        ReferenceTarget target = (ReferenceTarget) null;
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.ajig())
                reader.ajhx();
            else
                switch (reader.ajii()[0])
                {
                    case 'r':
                        target = ColorParser2.vxf(reader, workbook, StringPool.Lookup(-188010375));
                        continue;
                    case 't':
                        reader.ajjb(preserveSpace || TokenStreamParser.IsSpacePreserved(reader));
                        string str = reader.ajia();
                        reader.ajjb(false);
                        builder.Append(str);
                        continue;
                    default:
                        reader.ajhx();
                        continue;
                }
        }
        // A run that appended no text records nothing, even if it named a target.
        if ((int) length == builder.Length)
            return 0;
        int num = 0;
        // Code -1 marks only a first run without a target; later runs without one get 0, and a run
        // with a target gets the agrk result.
        if (runIndex == 0 && target == null)
            num = -1;
        if (target != null)
            num = ColorCodec.agrk(target, workbook);
        runs[runIndex * 2] = length;
        runs[runIndex * 2 + 1] = (short) num;
        return 1;
    }

    internal static bool IsSpacePreserved(TokenReader reader)
    {
        FilePathInfo info = reader.ajhn(StringPool.Lookup(-188009203), (string) null);
        // True only when the attribute is present and its bwag() is false.
        return info != null && !info.bwag();
    }

    internal static string TrimWhitespace(string text)
    {
        // Text must be non-empty, since text[0] is read first; tab, line feed, carriage return and
        // space are cut from both ends. Example: "  ab " sets index 2, stops remaining at 3 and
        // returns Substring(2, 2), "ab"; all whitespace gives an empty string.
        if (TokenStreamParser.IsWhitespace(text[0]))
        {
            int index = 1;
            for (; index < text.Length && TokenStreamParser.IsWhitespace(text[index]); ++index)
            {
            }
            if (index == text.Length)
                return string.Empty;
            if (TokenStreamParser.IsWhitespace(text[text.Length - 1]))
            {
                int remaining;
                for (remaining = text.Length - 2; remaining > index && TokenStreamParser.IsWhitespace(text[remaining]); --remaining)
                {
                }
                return text.Substring(index, remaining - index + 1);
            }
            return text.Substring(index);
        }
        if (!TokenStreamParser.IsWhitespace(text[text.Length - 1]))
            return text;
        int length;
        // The loop never tests text[0], which is already known not to be whitespace.
        for (length = text.Length - 2; length > 0 && TokenStreamParser.IsWhitespace(text[length]); --length)
        {
        }
        return text.Substring(0, length + 1);
    }

    private static bool IsWhitespace(char value)
    {
        // Only these four characters count; other Unicode spaces are kept.
        switch (value)
        {
            case '\t':
            case '\n':
            case '\r':
            case ' ':
                return true;
            default:
                return false;
        }
    }

    private bool IsValidStart(TokenReader reader)
    {
        // ajic runs before the check; the current node must be of kind 1 and carry the pooled
        // name.
        reader.ajic();
        return reader.ajik() == (NodeKind2) 1 && reader.ajii() == StringPool.Lookup(-187998255);
    }
}
