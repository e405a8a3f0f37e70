/*
 * Applies RTF keyword tokens to a section's property bag. ApplyToken narrows each keyword by its
 * length and by one character at a fixed position, then compares the whole text with a
 * string-table entry. On a match it writes a keyed value into the bag, sets a border or font
 * through agxa(), edits the current text column, or commits the section. ApplyEnumToken tries a
 * fixed series of enum parsers and stores the first match. The bag comes from the constructor when
 * one is given, otherwise from the group stack on every call. The current column persists between
 * tokens until a commit resets it.
 */
using ZenbeMex;
using ZenbeMex.Notes;

internal sealed class SectionPropertyWriter : ElementHandler
{
    /// <summary>
    /// Column that column-level keywords edit; null until one is selected or created, and cleared
    /// again on each commit.
    /// </summary>
    private TextColumn mColumn;
    /// <summary>
    /// Bag given at construction; when it is null, GetProperties looks one up on every call
    /// instead.
    /// </summary>
    private readonly BorderKeys mProps;

    internal SectionPropertyWriter(RtfReaderContext context)
        : base(context)
    {
    }


    internal SectionPropertyWriter(RtfReaderContext context, BorderKeys props)
        : base(context)
    {
        mProps = props;
    }


    protected override bool ApplyToken(KeywordToken token)
    {
        // While agwz() holds, no keyword is handled and the caller gets false.
        if (agwz())
            return false;

        string s = token.aesq();
        // A token without text is not handled.
        if (s == null)
            return false;

        // Two-level dispatch: the length picks a branch, then the character at index 4, 3, 5 or 2,
        // depending on the length, narrows the candidates before the full comparison. A new
        // keyword has to go under its own length and character, or it will never be compared.
        // Length 4 has a single candidate and skips the inner switch.
        switch (s.Length)
        {
            case 6:
                switch (s[4])
                {
                    case 'e':
                        if (s == StringTable.cgza(1247289598))
                        {
                            // Numeric keywords store the token's integer under a numeric key, and
                            // flag keywords store a fixed true or false no matter what the token
                            // carries.
                            GetProperties().eekw(2400, token.aeta());
                            return true;
                        }
                        break;
                    case 'h':
                        if (s == StringTable.cgza(1247289577))
                        {
                            GetProperties().eekw(2190, token.aeta());
                            return true;
                        }
                        break;
                    case 'n':
                        if (s == StringTable.cgza(1247289572))
                        {
                            // Selecting a column by number sets key 2360 to false and makes that
                            // column current. The token value is one-based, so 3 selects index 2,
                            // and GetColumn appends empty columns until that index exists.
                            GetProperties().eekw(2360, false);
                            mColumn = GetColumn(token.aeta() - 1);
                            return true;
                        }
                        break;
                    case 's':
                        if (s == StringTable.cgza(1247289616))
                        {
                            GetProperties().eekw(2370, token.aeta());
                            return true;
                        }
                        if (s == StringTable.cgza(1247289603))
                        {
                            // A column keyword with no column selected yet falls back to the first
                            // column, creating it if the list is empty.
                            EnsureColumn();
                            // fjdt and, further down, fjds write into the current column object,
                            // not into the bag directly.
                            mColumn.fjdt(token.aeta());
                            return true;
                        }
                        break;
                    case 't':
                        if (s == StringTable.cgza(1247289637))
                        {
                            // Commits the section and forgets the current column, so the next
                            // column keyword starts again from column 0 of whatever bag
                            // GetProperties then returns.
                            CommitSection();
                            return true;
                        }
                        break;
                }
                break;
            case 8:
                switch (s[4])
                {
                    case 'c':
                        if (s == StringTable.cgza(1247289386))
                        {
                            // This keyword calls bedi with key 2050 instead of storing a value; a
                            // different keyword further down sets key 2050 to true.
                            GetProperties().bedi(2050);
                            return true;
                        }
                        break;
                    case 'd':
                        if (s == StringTable.cgza(1247289491))
                        {
                            GetProperties().eekw(2320, token.aeta());
                            return true;
                        }
                        break;
                    case 'e':
                        if (s == StringTable.cgza(1247289506))
                        {
                            GetProperties().eekw(2120, token.aeta());
                            return true;
                        }
                        break;
                    case 'f':
                        if (s == StringTable.cgza(1247289521))
                        {
                            GetProperties().eekw(2070, token.aeta());
                            return true;
                        }
                        break;
                    case 'l':
                        if (s == StringTable.cgza(1247289469))
                        {
                            GetProperties().eekw(2040, true);
                            return true;
                        }
                        break;
                    case 'r':
                        if (s == StringTable.cgza(1247289454))
                        {
                            // Four keywords each pass a different border key, with the bag as
                            // target, to agxa().SetBorder.
                            agxa().SetBorder((AttributeContainer)GetProperties(), 2140);
                            return true;
                        }
                        if (s == StringTable.cgza(1247289439))
                        {
                            agxa().SetBorder((AttributeContainer)GetProperties(), 2160);
                            return true;
                        }
                        if (s == StringTable.cgza(1247289416))
                        {
                            agxa().SetBorder((AttributeContainer)GetProperties(), 2130);
                            return true;
                        }
                        if (s == StringTable.cgza(1247289401))
                        {
                            agxa().SetBorder((AttributeContainer)GetProperties(), 2150);
                            return true;
                        }
                        break;
                    case 's':
                        if (s == StringTable.cgza(1247289559))
                        {
                            // Two keywords write key 2450, one with false and one with true.
                            GetProperties().eekw(2450, false);
                            return true;
                        }
                        if (s == StringTable.cgza(1247289536))
                        {
                            GetProperties().eekw(2450, true);
                            return true;
                        }
                        break;
                    case 't':
                        if (s == StringTable.cgza(1247289484))
                        {
                            GetProperties().eekw(2330, token.aeta());
                            return true;
                        }
                        break;
                }
                break;
            case 7:
                switch (s[3])
                {
                    case 'a':
                        if (s == StringTable.cgza(1247291377))
                        {
                            // These two keywords convert the token value and hand it to agxa() as
                            // pending and current font; the bag itself is not touched.
                            agxa().SetPendingFont(DateFormatter2.dwny(token.aeta()));
                            return true;
                        }
                        break;
                    case 'd':
                        if (s == StringTable.cgza(1247291363))
                        {
                            agxa().SetCurrentFont(ColorFactory.cdjb(token.aeta()));
                            return true;
                        }
                        break;
                    case 'h':
                        if (s == StringTable.cgza(1247289351))
                        {
                            GetProperties().eekw(2270, token.aeta());
                            return true;
                        }
                        break;
                    case 'n':
                        if (s == StringTable.cgza(1247289371))
                        {
                            GetProperties().eekw(2080, token.aeta());
                            return true;
                        }
                        break;
                    case 'w':
                        if (s == StringTable.cgza(1247289365))
                        {
                            GetProperties().eekw(2260, token.aeta());
                            return true;
                        }
                        break;
                }
                break;
            case 13:
                switch (s[5])
                {
                    case 'l':
                        if (s == StringTable.cgza(1247291329))
                        {
                            GetProperties().eekw(2170, token.aeta());
                            return true;
                        }
                        break;
                    case 'u':
                        if (s == StringTable.cgza(1247291357))
                        {
                            // Stores true for key 2390 whatever the token's value.
                            GetProperties().eekw(2390, true);
                            return true;
                        }
                        break;
                }
                break;
            case 5:
                switch (s[4])
                {
                    case 's':
                        if (s == StringTable.cgza(1247291317))
                        {
                            GetProperties().eekw(2350, token.aeta());
                            return true;
                        }
                        break;
                    case 'w':
                        if (s == StringTable.cgza(1247291297))
                        {
                            EnsureColumn();
                            mColumn.fjds(token.aeta());
                            return true;
                        }
                        break;
                }
                break;
            case 11:
                switch (s[2])
                {
                    case 'a':
                        if (s == StringTable.cgza(1247291239))
                        {
                            GetProperties().eekw(2620, token.aeta());
                            return true;
                        }
                        break;
                    case 'e':
                        if (s == StringTable.cgza(1247291221))
                        {
                            GetProperties().eekw(2420, token.aeta());
                            return true;
                        }
                        break;
                    case 'g':
                        if (s == StringTable.cgza(1247291249))
                        {
                            // Keys 2050, 2060 and 2410 below are set to a fixed true rather than
                            // read from the token.
                            GetProperties().eekw(2050, true);
                            return true;
                        }
                        break;
                    case 'i':
                        if (s == StringTable.cgza(1247291293))
                        {
                            GetProperties().eekw(2060, true);
                            return true;
                        }
                        if (s == StringTable.cgza(1247291267))
                        {
                            GetProperties().eekw(2180, token.aeta());
                            return true;
                        }
                        break;
                }
                break;
            case 9:
                switch (s[5])
                {
                    case 'b':
                        if (s == StringTable.cgza(1247291131))
                        {
                            GetProperties().eekw(2310, token.aeta());
                            return true;
                        }
                        break;
                    case 'h':
                        if (s == StringTable.cgza(1247291115))
                        {
                            // Stores false for key 2100 whatever the token's value.
                            GetProperties().eekw(2100, false);
                            return true;
                        }
                        break;
                    case 'l':
                        if (s == StringTable.cgza(1247291195))
                        {
                            GetProperties().eekw(2280, token.aeta());
                            return true;
                        }
                        break;
                    case 'r':
                        if (s == StringTable.cgza(1247291179))
                        {
                            GetProperties().eekw(2290, token.aeta());
                            return true;
                        }
                        if (s == StringTable.cgza(1247291163))
                        {
                            GetProperties().eekw(2250, token.aeta());
                            return true;
                        }
                        break;
                    case 't':
                        if (s == StringTable.cgza(1247291147))
                        {
                            GetProperties().eekw(2300, token.aeta());
                            return true;
                        }
                        break;
                }
                break;
            case 10:
                switch (s[3])
                {
                    case 'b':
                        if (s == StringTable.cgza(1247291005))
                        {
                            // The value is treated as a set of bit flags; see
                            // ApplyPageBorderFlags.
                            ApplyPageBorderFlags(token.aeta());
                            return true;
                        }
                        break;
                    case 'd':
                        if (s == StringTable.cgza(1247291022))
                        {
                            // Stores Orientation.Landscape regardless of the token's value.
                            GetProperties().eekw(2210, Orientation.Landscape);
                            return true;
                        }
                        break;
                    case 'e':
                        if (s == StringTable.cgza(1247291048))
                        {
                            // The integer is cast to LengthValue before it is stored.
                            GetProperties().eekw(2440, (LengthValue)token.aeta());
                            return true;
                        }
                        break;
                    case 'l':
                        if (s == StringTable.cgza(1247291039))
                        {
                            GetProperties().eekw(2410, true);
                            return true;
                        }
                        break;
                    case 'n':
                        if (s == StringTable.cgza(1247291065))
                        {
                            GetProperties().eekw(2200, token.aeta());
                            return true;
                        }
                        break;
                    case 't':
                        if (s == StringTable.cgza(1247291099))
                        {
                            GetProperties().eekw(2312, token.aeta());
                            return true;
                        }
                        if (s == StringTable.cgza(1247291082))
                        {
                            GetProperties().eekw(2520, token.aeta());
                            return true;
                        }
                        break;
                }
                break;
            case 4:
                // The only keyword of length 4, compared without an inner switch.
                if (s == StringTable.cgza(1247290988))
                {
                    GetProperties().eekw(2090, token.aeta());
                    return true;
                }
                break;
        }

        // Unmatched keywords fall through to false, including those whose length and character
        // matched but whose full text did not.
        return false;
    }

    protected override bool ApplyEnumToken(KeywordToken token)
    {
        // The parsers run in a fixed order, and the first one that does not return int.MinValue
        // wins, so text accepted by two parsers is always stored under the earlier key.
        int value = EnumParser.anpc(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2030, (SectionStart)value);
            return true;
        }

        value = EnumParser.anpd(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2110, (LineNumberRestartMode)value);
            return true;
        }

        value = EnumParser.anpe(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2010, (NumberStyle)value);
            return true;
        }

        value = EnumParser.anpf(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2340, (PageVerticalAlignment)value);
            return true;
        }

        value = EnumParser.anpg(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2020, (ChapterPageSeparator)value);
            return true;
        }

        value = EnumParser.anph(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2500, (FootnotePosition)value);
            return true;
        }

        value = EnumParser.anpi(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2510, (FootnoteNumberingRule)value);
            return true;
        }

        // anpi and anpj both yield FootnoteNumberingRule values but store them under different
        // keys, 2510 and 2610.
        value = EnumParser.anpj(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2610, (FootnoteNumberingRule)value);
            return true;
        }

        // NumberStyle values are stored under three keys, 2010, 2530 and 2630, each with its own
        // parser.
        value = EnumParser.anpk(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2530, (NumberStyle)value);
            return true;
        }

        value = EnumParser.anpl(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2630, (NumberStyle)value);
            return true;
        }

        value = EnumParser.anpm(token.aesq());
        if (value != int.MinValue)
        {
            GetProperties().eekw(2430, (SectionLayoutMode)value);
            return true;
        }

        // No parser accepted the text.
        return false;
    }

    private void CommitSection()
    {
        // bedj runs on the bag before it goes to agxa().ApplyPropertyBag, and the column is
        // cleared afterwards so it is not carried into the next section.
        GetProperties().bedj();
        agxa().ApplyPropertyBag(GetProperties());
        mColumn = null;
    }

    /// <summary>
    /// Only bits 1, 2, 8 and 32 are read; other bits are ignored. Example: 9 (1 + 8) writes
    /// FirstPage to key 2220 and false to key 2230. When bits 1 and 2 are both set, key 2220 is
    /// written twice, FirstPage and then OtherPages.
    /// </summary>
    private void ApplyPageBorderFlags(int flags)
    {
        if ((flags & 1) != 0)
            GetProperties().eekw(2220, PageBorderAppliesTo.FirstPage);
        if ((flags & 2) != 0)
            GetProperties().eekw(2220, PageBorderAppliesTo.OtherPages);
        if ((flags & 8) != 0)
            GetProperties().eekw(2230, false);
        if ((flags & 32) != 0)
            GetProperties().eekw(2240, PageBorderDistanceFrom.PageEdge);
    }

    private ColumnList GetColumns()
    {
        // The one-argument eekw reads key 2380; when it is null, a new ColumnList is created and
        // stored so later calls share the same list.
        object columns = GetProperties().eekw(2380);
        if (columns == null)
        {
            columns = new ColumnList();
            GetProperties().eekw(2380, columns);
        }

        // A stored value of another type gives null from the as-cast.
        return columns as ColumnList;
    }

    private TextColumn GetColumn(int index)
    {
        ColumnList res = GetColumns();

        // Appends new TextColumn objects through egja until egja() exceeds index, so the indexer
        // below is reached only after the list has been padded out.
        while (res.egja() <= index)
            res.egja(new TextColumn());

        return res[index];
    }

    private void EnsureColumn()
    {
        // A column already set, whether picked by number or by an earlier fallback, is kept.
        if (mColumn == null)
            mColumn = GetColumn(0);
    }

    private BorderKeys GetProperties()
    {
        // Without a constructor bag, the group-stack lookup runs on every call and is not cached.
        if (mProps == null)
            return agxa().GetGroupStack().emta().dtly();

        return mProps;
    }
}
