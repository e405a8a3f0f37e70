/*
 * Writes the entries of a ListenerHub through a MarkupWriter, one nested block per entry, inside a
 * root block opened in WriteContent. WriteContent checks for cancellation, writes the root and its
 * two attributes, then passes the collection to the dispatching WriteItem, which chooses a typed
 * WriteItem overload from the kind each entry reports. Each overload starts with thj on a pooled
 * name, adds name/value pairs with two-argument thh calls, writes any nested parts, and ends with
 * a bare thh(). Cell-valued parts go through WriteCellValue, which may call WriteStyleRef. All
 * element and attribute names come from StringPool, and formatOptions is the only field that
 * changes after construction.
 */
using System;

internal sealed class SheetXmlWriter : WriterBase3
{
    /// <summary>
    /// Supplies the workbook (bbar), used for the cancellation check, number settings and formula
    /// formatting, and the object (bbck) whose nvq() and nvp() give the root attribute values.
    /// </summary>
    [Tracked]
    private BuildContext context;
    private SharedStringTable stringTable;
    private ListenerHub listenerHub;
    /// <summary>
    /// Stays null until the first formula cell is written; CreateFormatOptions then builds it once,
    /// and every later formula written by this instance reuses it.
    /// </summary>
    private FormatOptions2 formatOptions;

    /// <summary>
    /// Stores the three collaborators only; formatOptions is left null and built on demand.
    /// </summary>
    internal SheetXmlWriter (BuildContext context, SharedStringTable stringTable, ListenerHub listenerHub)
    {
        this.context = context;
        this.listenerHub = listenerHub;
        this.stringTable = stringTable;
        return;
    }

    /// <summary>
    /// Builds formula formatting options from the workbook and its format with the default parse
    /// mode, then sets bkyh to false and calls bbfj(true). WriteCellValue calls this only while the
    /// field is still null.
    /// </summary>
    private void CreateFormatOptions ()
    {
        this.formatOptions = new FormatOptions2(this.context.bbar, ParseMode2.Default, false, this.context.bbar.GetFormat());
        this.formatOptions.bkyh = false;
        this.formatOptions.bbfj(true);
        return;
    }

    /// <summary>
    /// Returns the fixed value 91 to the base class.
    /// </summary>
    internal override int Priority
    {
        get
        {
            return 91;
        }
    }

    internal override void WriteContent (MarkupWriter writer)
    {
        // When the cancellation check reports true, the method returns before any call on the
        // writer, so no partial root is left behind.
        if (this.context.bbar.CancellationChecker.zne())
        {
            return;
        }
        // Order of calls: root name, its two attribute pairs, every entry, then a bare thh()
        // followed by thk().
        writer.thj(StringPool.Lookup(-188005695));
        writer.thh(StringPool.Lookup(-187696177), this.context.bbck.nvq());
        writer.thh(StringPool.Lookup(-187922764), this.context.bbck.nvp());
        this.WriteItem(writer, this.listenerHub.listeners);
        writer.thh();
        writer.thk();
        return;
    }

    private void WriteItem (MarkupWriter writer, CellCollection items)
    {
        // Dispatch uses the kind reported by paa(), not the runtime type. The cast for each case
        // throws InvalidCastException if the entry is not of that type. The cast's static type
        // selects the overload at compile time. Kinds with no case are skipped without output.
        foreach (CellEntry entry in items)
        {
            switch (entry.paa())
            {
                case ItemKind3.Group:
                    this.WriteItem(writer, (HyperlinkTarget)entry);
                    break;
                case ItemKind3.Picture:
                    this.WriteItem(writer, (CellStyleRecord)entry);
                    break;
                case ItemKind3.Cell:
                    this.WriteItem(writer, (SeriesRecord2)entry);
                    break;
                case ItemKind3.Line:
                    this.WriteItem(writer, (BorderSet5)entry);
                    break;
                case ItemKind3.AutoShape:
                    this.WriteItem(writer, (ExportOptions3)entry);
                    break;
                case ItemKind3.Chart:
                    this.WriteItem(writer, (ValidationRule)entry);
                    break;
                case ItemKind3.Label:
                    this.WriteItem(writer, (SourceInfo)entry);
                    break;
                case ItemKind3.TextFrame:
                    this.WriteItem(writer, (TextRunSpec)entry);
                    break;
                case ItemKind3.CheckBox:
                    this.WriteItem(writer, (edh)entry);
                    break;
                case ItemKind3.DropDownList:
                    this.WriteItem(writer, (HeaderSettings)entry);
                    break;
                case ItemKind3.ScrollBar:
                    this.WriteItem(writer, (ContentItem)entry);
                    break;
                case ItemKind3.Spinner:
                    this.WriteItem(writer, (ValueItem)entry);
                    break;
                case ItemKind3.ListBox:
                    this.WriteItem(writer, (QualifiedNameEntry)entry);
                    break;
            }
        }
        return;
    }

    /// <summary>
    /// Writes one SeriesRecord2. Boolean flags appear only when true, and all of them use the same
    /// pooled value, so a false flag leaves its attribute out. bksl and bksm are always written.
    /// </summary>
    private void WriteItem (MarkupWriter writer, SeriesRecord2 item)
    {
        writer.thj(StringPool.Lookup(-188005679));
        if (item.bayl)
        {
            writer.thh(StringPool.Lookup(-188005669), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-187698922), ColorCodec.agrl(item.bksl));
        if (item.bayn)
        {
            writer.thh(StringPool.Lookup(-188005726), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-188005707), ColorCodec.agrl(item.bksm));
        if (item.baye)
        {
            writer.thh(StringPool.Lookup(-188005697), StringPool.Lookup(-187720485));
        }
        if (item.bayd)
        {
            writer.thh(StringPool.Lookup(-188005760), StringPool.Lookup(-187720485));
        }
        if (item.bayo)
        {
            writer.thh(StringPool.Lookup(-188005750), StringPool.Lookup(-187720485));
        }
        if (item.baym)
        {
            writer.thh(StringPool.Lookup(-187799214), StringPool.Lookup(-187720485));
        }
        // Zero counts as absent, so the attribute is omitted.
        if (item.bayg != 0)
        {
            writer.thh(StringPool.Lookup(-187990512), ColorCodec.agrl(item.bayg));
        }
        if (item.bayk)
        {
            writer.thh(StringPool.Lookup(-188005730), StringPool.Lookup(-187720485));
        }
        if (item.bayi)
        {
            writer.thh(StringPool.Lookup(-188005016), StringPool.Lookup(-187720485));
        }
        if (item.bayj)
        {
            writer.thh(StringPool.Lookup(-188005049), StringPool.Lookup(-187720485));
        }
        if (item.bayh)
        {
            writer.thh(StringPool.Lookup(-188005042), StringPool.Lookup(-187720485));
        }
        if (item.bayf)
        {
            writer.thh(StringPool.Lookup(-188005038), StringPool.Lookup(-187720485));
        }
        // The first cell value is optional and is written only when bayp is set.
        if (item.bayp != null)
        {
            this.WriteCellValue(writer, item.bayb, item.bayp, StringPool.Lookup(-188005071));
        }
        // The second value element is always present. It is written through WriteCellValue when
        // bayq is set. Otherwise a fallback block under the same name carries only the first
        // attribute WriteCellValue would write, computed the same way from bayb and bayc.
        if (item.bayq != null)
        {
            this.WriteCellValue(writer, item.bayb, item.bayq, StringPool.Lookup(-188005064));
        }
        else
        {
            writer.thj(StringPool.Lookup(-188005064));
            writer.thh(StringPool.Lookup(-187705481), DateConverter3.bbyy(item.bayb, (int)item.bayc));
            writer.thh();
        }
        // Both named items share WriteNamedItem and differ only in the element name passed in.
        if (item.bayr != null)
        {
            this.WriteNamedItem(writer, item.bayr, StringPool.Lookup(-188005697));
        }
        if (item.bays != null)
        {
            this.WriteNamedItem(writer, item.bays, StringPool.Lookup(-188005117));
        }
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes one cell value under elementName. The first attribute comes from bbyy(baseIndex,
    /// aktq). An optional attribute follows. Then come an optional formula block, and either a text
    /// value block or a style reference. A hidden flag is written last.
    /// </summary>
    private void WriteCellValue (MarkupWriter writer, int baseIndex, CellValue2 value, string elementName)
    {
        writer.thj(elementName);
        writer.thh(StringPool.Lookup(-187705481), DateConverter3.bbyy(baseIndex, (int)value.aktq));
        // Both -1 and 15 count as default and are omitted. For example, aktr = 3 writes agrl(3).
        if (value.aktr != -1 && value.aktr != 15)
        {
            writer.thh(StringPool.Lookup(-187799214), ColorCodec.agrl(value.aktr));
        }
        // The switch fills these locals. Scalar kinds set type and text. The string kind sets
        // styleRef and hidden. Any kind without a case leaves them all null or false.
        string text = null;
        string type = null;
        FormulaCell2 formula;
        CellStyleRef styleRef = null;
        bool hidden = false;
        bool preserveSpace = false;
        switch (value.akts)
        {
            // A formula cell uses its cached result: auqk gives the kind and auql the value,
            // formatted the same way as the plain kinds below. The formula text itself is written
            // later.
            case ValueKind11.Formula:
                formula = (FormulaCell2)value.aktt;
                switch (formula.auqk)
                {
                    case ValueKind11.String:
                        type = StringPool.Lookup(-188014627);
                        text = (string)formula.auql;
                        // preserveSpace is set only for a non-empty string that ColorCodec.aguh
                        // accepts. It adds one extra attribute to the value block.
                        if (!string.IsNullOrEmpty(text) && ColorCodec.aguh(text))
                        {
                            preserveSpace = true;
                        }
                        break;
                    case ValueKind11.Double:
                        type = StringPool.Lookup(-188017608);
                        // Doubles are formatted by FormatDoubleRounded using the workbook setting
                        // bspj(). RK values are encoded from an int. Both kinds get the same type
                        // value.
                        text = StringConverter.FormatDoubleRounded((double)formula.auql, this.context.bbar.GetSettings().bspj());
                        break;
                    case ValueKind11.RK:
                        type = StringPool.Lookup(-188017608);
                        text = NumericEncoder.EncodeToString((int)formula.auql);
                        break;
                    case ValueKind11.Bool:
                        type = StringPool.Lookup(-187720321);
                        // A boolean chooses between two pooled values: the one every set flag
                        // uses, or its counterpart.
                        text = (bool)formula.auql ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598);
                        break;
                    case ValueKind11.Error:
                        type = StringPool.Lookup(-188014681);
                        // Error text comes from aktw. A null result falls back to a fixed pooled
                        // string, so an error result always has text.
                        text = CellValue2.aktw(formula.auql);
                        if (text == null)
                        {
                            text = StringPool.Lookup(-187750722);
                        }
                        break;
                }
                break;
            case ValueKind11.Double:
                type = StringPool.Lookup(-188017608);
                text = StringConverter.FormatDoubleRounded((double)value.aktt, this.context.bbar.GetSettings().bspj());
                break;
            case ValueKind11.RK:
                type = StringPool.Lookup(-188017608);
                text = NumericEncoder.EncodeToString((int)value.aktt);
                break;
            case ValueKind11.Bool:
                type = StringPool.Lookup(-187720321);
                text = (bool)value.aktt ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598);
                break;
            case ValueKind11.Error:
                type = StringPool.Lookup(-188014681);
                text = CellValue2.aktw(value.aktt);
                if (text == null)
                {
                    text = StringPool.Lookup(-187750722);
                }
                break;
            // Plain string cells produce no text here. Their aktt is a CellStyleRef, written later
            // through WriteStyleRef, and aktu decides the hidden flag.
            case ValueKind11.String:
                hidden = value.aktu;
                type = StringPool.Lookup(-188005100);
                styleRef = (CellStyleRef)value.aktt;
                break;
        }
        // The type attribute is omitted when it is null or equal to the Double/RK type. C#
        // compares strings by value here. So numeric cells carry no type attribute, while a Bool
        // cell does.
        if (type != null && type != StringPool.Lookup(-188017608))
        {
            writer.thh(StringPool.Lookup(-187720377), type);
        }
        // The options are built lazily on the first formula. If auqp returns null or empty text,
        // no formula block is written.
        if (value.akts == ValueKind11.Formula)
        {
            if (this.formatOptions == null)
            {
                this.CreateFormatOptions();
            }
            FormulaCell2 formulaCell = (FormulaCell2)value.aktt;
            string formulaText = formulaCell.auqp(this.formatOptions, false);
            if (!string.IsNullOrEmpty(formulaText))
            {
                writer.thj(StringPool.Lookup(-187774875));
                if (formulaCell.auqv())
                {
                    writer.thh(StringPool.Lookup(-187818624), StringPool.Lookup(-187720485));
                }
                // Formula text goes through ColorCodec.agrn and is then written as content, after
                // the optional flag from auqv().
                string encoded = ColorCodec.agrn(formulaText);
                writer.thh(encoded);
                writer.thh();
            }
        }
        // Non-empty text gets a value block holding the text. An empty string gets a single
        // two-argument thj call with a null second argument. Null text falls through to the style
        // reference. A formula whose result kind has no case, or whose string result is null,
        // writes neither.
        if (text != null)
        {
            if (text.Length > 0)
            {
                writer.thj(StringPool.Lookup(-187799614));
                if (preserveSpace)
                {
                    writer.thh(StringPool.Lookup(-188006498), StringPool.Lookup(-188006802));
                }
                writer.thh(text);
                writer.thh();
            }
            else
            {
                writer.thj(StringPool.Lookup(-187799614), (string)null);
            }
        }
        else
        {
            if (styleRef != null)
            {
                this.WriteStyleRef(writer, styleRef, this.context.bbar);
            }
        }
        // The hidden flag is written after the value or style part, just before the closing thh().
        if (hidden)
        {
            writer.thh(StringPool.Lookup(-188005049), StringPool.Lookup(-187720485));
        }
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a style reference inside its own block, chosen by the reference's own predicates.
    /// </summary>
    private void WriteStyleRef (MarkupWriter writer, CellStyleRef styleRef, Workbook workbook)
    {
        writer.thj(StringPool.Lookup(-187818361));
        if (styleRef == null)
        {
            btu.acon(writer, StringPool.Lookup(-187705481));
        }
        else
        {
            // IsBase() selects the overload that takes a RelocatableSection cast and the workbook.
            // The cast throws InvalidCastException if the object is not of that type.
            if (styleRef.IsBase())
            {
                btu.acon(writer, (RelocatableSection)styleRef, workbook);
            }
            else
            {
                btu.acon(writer, styleRef);
            }
            // Read-only references also write the block returned by their ExtendedRecord view,
            // together with the string table. This happens only when the block exists and its wre
            // collection has at least one entry.
            if (styleRef.IsReadOnly())
            {
                DataBlock2 block = ((ExtendedRecord)styleRef).GetBlock();
                if (block != null && block.wre.Count > 0)
                {
                    btu.acon(writer, block, this.stringTable);
                }
            }
        }
        writer.thh();
        return;
    }

    /// <summary>
    /// elementName is passed in so one shape serves both bayr and bays. The target goes through
    /// stringTable.paj, and Name is added with thl only when non-null.
    /// </summary>
    private void WriteNamedItem (MarkupWriter writer, NamedItem item, string elementName)
    {
        writer.thj(elementName);
        this.stringTable.paj(writer, item.Target);
        if (item.Name != null)
        {
            writer.thl(item.Name);
        }
        writer.thh();
        return;
    }

    /// <summary>
    /// Unlike most overloads, arji and arjk are written for both values, using the pooled pair.
    /// arjj is omitted when zero. bksm goes under a different attribute name than in the
    /// SeriesRecord2 block. arjl is nested before the block closes.
    /// </summary>
    private void WriteItem (MarkupWriter writer, edh item)
    {
        writer.thj(StringPool.Lookup(-188004892));
        writer.thh(StringPool.Lookup(-187814814), item.arjn());
        if (item.arjj != 0)
        {
            writer.thh(StringPool.Lookup(-188004881), ColorCodec.agrl(item.arjj));
        }
        writer.thh(StringPool.Lookup(-188004869), item.arjp());
        writer.thh(StringPool.Lookup(-188005669), item.arji ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598));
        writer.thh(StringPool.Lookup(-187698922), ColorCodec.agrl(item.bksl));
        writer.thh(StringPool.Lookup(-188005726), item.arjk ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598));
        writer.thh(StringPool.Lookup(-188014606), ColorCodec.agrl(item.bksm));
        if (item.arjl != null)
        {
            this.WriteItem(writer, item.arjl);
        }
        writer.thh();
        return;
    }

    private void WriteItem (MarkupWriter writer, HeaderSettings item)
    {
        writer.thj(StringPool.Lookup(-188004907));
        writer.thh(StringPool.Lookup(-187836420), ColorCodec.agrl(item.zlt));
        // zlz() must return at least seven entries, or indexing throws. Entries 0–3 drive single
        // attributes, and entries 4–6 are combined by the static zlz into one bx state.
        bool[] flags = item.zlz();
        bool first = flags[0];
        bool second = flags[1];
        bool third = flags[2];
        bool fourth = flags[3];
        string state = null;
        // Five bx states map to pooled strings. Any other value leaves state null, and null is
        // passed to thh.
        switch (HeaderSettings.zlz(flags[4], flags[5], flags[6]))
        {
            case bx.Off:
                state = StringPool.Lookup(-187846192);
                break;
            case bx.Checked:
                state = StringPool.Lookup(-188004949);
                break;
            case bx.Grey:
                state = StringPool.Lookup(-188004898);
                break;
            case bx.Indeterminate:
                state = StringPool.Lookup(-187942039);
                break;
            case bx.GreyCheck:
                state = StringPool.Lookup(-188004933);
                break;
        }
        writer.thh(StringPool.Lookup(-188004984), state);
        // Write order differs from array order: entry 1, entry 0, entry 3, zlu, then entry 2. Each
        // is written only when true.
        if (second)
        {
            writer.thh(StringPool.Lookup(-188004974), StringPool.Lookup(-187720485));
        }
        if (first)
        {
            writer.thh(StringPool.Lookup(-188005274), StringPool.Lookup(-187720485));
        }
        if (fourth)
        {
            writer.thh(StringPool.Lookup(-187705445), StringPool.Lookup(-187720485));
        }
        if (item.zlu)
        {
            writer.thh(StringPool.Lookup(-188005270), StringPool.Lookup(-187720485));
        }
        if (third)
        {
            writer.thh(StringPool.Lookup(-187799614), StringPool.Lookup(-187720485));
        }
        // zlq and zma() are alternatives: zlq when it is non-null, zma() otherwise. zls.bhmd() is
        // always written between them.
        if (item.zlq != null)
        {
            writer.thh(StringPool.Lookup(-187774431), item.zlq);
        }
        writer.thh(StringPool.Lookup(-188005251), item.zls.bhmd());
        if (item.zlq == null)
        {
            writer.thh(StringPool.Lookup(-187705481), item.zma());
        }
        // -1 counts as absent.
        if (item.zly != -1)
        {
            writer.thh(StringPool.Lookup(-188005707), ColorCodec.agrl(item.zly));
        }
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a ValueItem. The flags appear only when true; bksl and bksm always appear.
    /// </summary>
    private void WriteItem (MarkupWriter writer, ValueItem item)
    {
        writer.thj(StringPool.Lookup(-188005308));
        if (item.awxe)
        {
            writer.thh(StringPool.Lookup(-188005669), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-187698922), ColorCodec.agrl(item.bksl));
        if (item.IsLocked)
        {
            writer.thh(StringPool.Lookup(-188005726), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-188005707), ColorCodec.agrl(item.bksm));
        if (item.UseLongForm)
        {
            writer.thh(StringPool.Lookup(-188005298), StringPool.Lookup(-187720485));
        }
        // The default pattern covers every DataType value without a case.
        string pattern = StringPool.Lookup(-188005296);
        switch (item.DataType)
        {
            case ValueKind9.Vertical:
                pattern = StringPool.Lookup(-187942161);
                break;
            case ValueKind9.Columns:
                pattern = StringPool.Lookup(-188005286);
                // The Columns kinds set Range.bhlx to 1048575, and the Rows kinds set Range.bhlz
                // to 16383, before bhmd() formats the range. The assignment writes into the item,
                // so the change remains after this call.
                item.Range.bhlx = 1048575;
                break;
            case ValueKind9.ColumnsReversed:
                pattern = StringPool.Lookup(-188005334);
                item.Range.bhlx = 1048575;
                break;
            case ValueKind9.Rows:
                pattern = StringPool.Lookup(-188005318);
                item.Range.bhlz = 16383;
                break;
            case ValueKind9.RowsReversed:
                pattern = StringPool.Lookup(-188005366);
                item.Range.bhlz = 16383;
                break;
        }
        writer.thh(StringPool.Lookup(-187942039), item.Range.bhmd());
        writer.thh(StringPool.Lookup(-187992141), pattern);
        if (item.IsFlagged)
        {
            writer.thh(StringPool.Lookup(-187905618), StringPool.Lookup(-187720485));
        }
        // Extras, when present, is nested inside this block before it closes.
        if (item.Extras != null)
        {
            this.WriteItem(writer, item.Extras);
        }
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a SourceInfo. The stored bksm is written plus one; for example, a stored 4 writes
    /// agrl(5).
    /// </summary>
    private void WriteItem (MarkupWriter writer, SourceInfo item)
    {
        writer.thj(StringPool.Lookup(-188005350));
        writer.thh(StringPool.Lookup(-188014606), ColorCodec.agrl(item.bksm + 1));
        if (item.sch)
        {
            writer.thh(StringPool.Lookup(-188005750), StringPool.Lookup(-187720485));
        }
        if (item.sce)
        {
            writer.thh(StringPool.Lookup(-187799214), StringPool.Lookup(-187720485));
        }
        // Both scg and scd use -1 as the absent marker.
        if (item.scg != -1)
        {
            writer.thh(StringPool.Lookup(-187848515), ColorCodec.agrl(item.scg));
        }
        if (item.scd != -1)
        {
            writer.thh(StringPool.Lookup(-188005137), ColorCodec.agrl(item.scd));
        }
        // The whole scf list, from index 0 to Count, is passed to agrk as one value.
        writer.thh(StringPool.Lookup(-188005134), ColorCodec.agrk(item.scf, 0, item.scf.Count));
        // The target is written only when scc and its Target are both non-null, and the third
        // argument is null.
        if (item.scc != null && item.scc.Target != null)
        {
            this.stringTable.paj(writer, item.scc.Target, (string)null);
        }
        if (item.sci != null)
        {
            writer.thl(item.sci);
        }
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a TextRunSpec with every attribute unconditional. Underline and acob use the pooled
    /// pair for both values.
    /// </summary>
    private void WriteItem (MarkupWriter writer, TextRunSpec item)
    {
        writer.thj(StringPool.Lookup(-188005178));
        writer.thh(StringPool.Lookup(-188005669), item.Underline ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598));
        writer.thh(StringPool.Lookup(-187698922), ColorCodec.agrl(item.bksl));
        writer.thh(StringPool.Lookup(-188005726), item.acob ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598));
        writer.thh(StringPool.Lookup(-188014606), ColorCodec.agrl(item.bksm));
        writer.thh(StringPool.Lookup(-188005176), ColorCodec.agrl(item.acoa));
        writer.thh(StringPool.Lookup(-187747854), item.Text);
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a QualifiedNameEntry. The two flags appear only when true, and both names are always
    /// written.
    /// </summary>
    private void WriteItem (MarkupWriter writer, QualifiedNameEntry item)
    {
        writer.thj(StringPool.Lookup(-188005212));
        if (item.IsExpanded)
        {
            writer.thh(StringPool.Lookup(-188005669), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-187698922), ColorCodec.agrl(item.bksl));
        if (item.IsHidden)
        {
            writer.thh(StringPool.Lookup(-188005726), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-188014606), ColorCodec.agrl(item.bksm));
        writer.thh(StringPool.Lookup(-188005207), item.FullName);
        writer.thh(StringPool.Lookup(-188005185), item.ShortName);
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes an ExportOptions3 with two optional flags plus bksl and bksm.
    /// </summary>
    private void WriteItem (MarkupWriter writer, ExportOptions3 item)
    {
        writer.thj(StringPool.Lookup(-188005235));
        if (item.ShowSummary)
        {
            writer.thh(StringPool.Lookup(-188005669), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-187698922), ColorCodec.agrl(item.bksl));
        if (item.ShowDetails)
        {
            writer.thh(StringPool.Lookup(-188005726), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-188014606), ColorCodec.agrl(item.bksm));
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a BorderSet5. Six predicate calls each add one flag when they return true; bksm and
    /// the formatted buzo follow unconditionally.
    /// </summary>
    private void WriteItem (MarkupWriter writer, BorderSet5 item)
    {
        writer.thj(StringPool.Lookup(-188005226));
        if (item.buzr())
        {
            writer.thh(StringPool.Lookup(-188002984), StringPool.Lookup(-187720485));
        }
        if (item.buzs())
        {
            writer.thh(StringPool.Lookup(-188003690), StringPool.Lookup(-187720485));
        }
        if (item.buzq())
        {
            writer.thh(StringPool.Lookup(-188002967), StringPool.Lookup(-187720485));
        }
        if (item.buzp())
        {
            writer.thh(StringPool.Lookup(-188003649), StringPool.Lookup(-187720485));
        }
        if (item.buzt())
        {
            writer.thh(StringPool.Lookup(-188003002), StringPool.Lookup(-187720485));
        }
        if (item.buzu())
        {
            writer.thh(StringPool.Lookup(-188003012), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-188014606), ColorCodec.agrl(item.bksm));
        writer.thh(StringPool.Lookup(-187942039), item.buzo.bhmd());
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a ContentItem as three unconditional attributes: Length, bksm and the formatted
    /// Content.
    /// </summary>
    private void WriteItem (MarkupWriter writer, ContentItem item)
    {
        writer.thj(StringPool.Lookup(-188005224));
        writer.thh(StringPool.Lookup(-188004510), ColorCodec.agrl(item.Length));
        writer.thh(StringPool.Lookup(-188014606), ColorCodec.agrl(item.bksm));
        writer.thh(StringPool.Lookup(-187942039), item.Content.bhmd());
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a ValidationRule. Four flags appear only when true; every other attribute is always
    /// written.
    /// </summary>
    private void WriteItem (MarkupWriter writer, ValidationRule item)
    {
        writer.thj(StringPool.Lookup(-188004496));
        writer.thh(StringPool.Lookup(-188014606), ColorCodec.agrl(item.bksm));
        writer.thh(StringPool.Lookup(-187812513), item.agjr());
        writer.thh(StringPool.Lookup(-188006976), ColorCodec.agrk(item.agjg));
        writer.thh(StringPool.Lookup(-187992141), djf.aniv(item.agjd));
        if (item.agje)
        {
            writer.thh(StringPool.Lookup(-188004539), StringPool.Lookup(-187720485));
        }
        if (item.agjm)
        {
            writer.thh(StringPool.Lookup(-188004524), StringPool.Lookup(-187720485));
        }
        if (item.agjj)
        {
            writer.thh(StringPool.Lookup(-188004514), StringPool.Lookup(-187720485));
        }
        if (item.agjk)
        {
            writer.thh(StringPool.Lookup(-188004562), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-188010068), item.agjo());
        writer.thh(StringPool.Lookup(-188004549), ColorCodec.agrl(item.agjn));
        writer.thh(StringPool.Lookup(-188004597), ColorCodec.agrl(item.agjl));
        writer.thh();
        return;
    }

    /// <summary>
    /// Uses the same two attribute names and conversions as the ValidationRule block, applied to
    /// bkad and bkae.
    /// </summary>
    private void WriteItem (MarkupWriter writer, HyperlinkTarget item)
    {
        writer.thj(StringPool.Lookup(-188004581));
        writer.thh(StringPool.Lookup(-188006976), ColorCodec.agrk(item.bkad));
        writer.thh(StringPool.Lookup(-187992141), djf.aniv(item.bkae));
        writer.thh();
        return;
    }

    /// <summary>
    /// Writes a CellStyleRecord. Numeric attributes are omitted at their absent marker. String
    /// attributes are omitted only when null, so an empty string is still written.
    /// </summary>
    private void WriteItem (MarkupWriter writer, CellStyleRecord item)
    {
        writer.thj(StringPool.Lookup(-188004371));
        if (item.bukn)
        {
            writer.thh(StringPool.Lookup(-188005669), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-187698922), ColorCodec.agrl(item.bksl));
        if (item.buko)
        {
            writer.thh(StringPool.Lookup(-188005726), StringPool.Lookup(-187720485));
        }
        // bukh uses -1 as its absent marker. bukr(), buks(), bukt() and bukv() use zero.
        if (item.bukh != -1)
        {
            writer.thh(StringPool.Lookup(-188004361), ColorCodec.agrl(item.bukh));
        }
        if (item.bujy)
        {
            writer.thh(StringPool.Lookup(-188004416), StringPool.Lookup(-187720485));
        }
        writer.thh(StringPool.Lookup(-187747854), item.buki);
        if (item.bukb)
        {
            writer.thh(StringPool.Lookup(-187910099), StringPool.Lookup(-187720485));
        }
        if (item.bukc)
        {
            writer.thh(StringPool.Lookup(-188004397), StringPool.Lookup(-187720485));
        }
        if (item.bukr() != 0)
        {
            writer.thh(StringPool.Lookup(-188004435), ColorCodec.agrk(item.bukr()));
        }
        if (item.buks() != 0)
        {
            writer.thh(StringPool.Lookup(-188004421), ColorCodec.agrk(item.buks()));
        }
        if (item.bukt() != 0)
        {
            writer.thh(StringPool.Lookup(-188004462), ColorCodec.agrk(item.bukt()));
        }
        if (item.bukv() != 0)
        {
            writer.thh(StringPool.Lookup(-188004756), ColorCodec.agrk(item.bukv()));
        }
        if (item.bukf)
        {
            writer.thh(StringPool.Lookup(-187748330), StringPool.Lookup(-187720485));
        }
        if (item.bukg)
        {
            writer.thh(StringPool.Lookup(-188004741), StringPool.Lookup(-187720485));
        }
        if (item.bujs != null)
        {
            writer.thh(StringPool.Lookup(-188004789), item.bujs);
        }
        if (item.bujt != null)
        {
            writer.thh(StringPool.Lookup(-188004774), item.bujt);
        }
        if (item.buju != null)
        {
            writer.thh(StringPool.Lookup(-187814443), item.buju);
        }
        if (item.bujv != null)
        {
            writer.thh(StringPool.Lookup(-188004810), item.bujv);
        }
        if (item.bujw != null)
        {
            writer.thh(StringPool.Lookup(-188004851), item.bujw);
        }
        if (item.bujx != null)
        {
            writer.thh(StringPool.Lookup(-188004842), item.bujx);
        }
        if (item.bukl != null)
        {
            writer.thh(StringPool.Lookup(-188004636), item.bukl);
        }
        if (item.bukm != null)
        {
            writer.thh(StringPool.Lookup(-188004620), item.bukm);
        }
        if (item.bujq != null)
        {
            writer.thh(StringPool.Lookup(-188010099), item.bujq);
        }
        if (item.bujr != null)
        {
            writer.thh(StringPool.Lookup(-188004671), item.bujr);
        }
        // bukq() and bukp() are each called twice, once for the null check and once for the value.
        // The value is passed through agrn and written with two-argument thj calls.
        if (item.bukq() != null)
        {
            writer.thj(StringPool.Lookup(-187747893), ColorCodec.agrn(item.bukq()));
        }
        if (item.bukp() != null)
        {
            writer.thj(StringPool.Lookup(-188004656), ColorCodec.agrn(item.bukp()));
        }
        // bujp is written through thl last, just before the closing thh().
        if (item.bujp != null)
        {
            writer.thl(item.bujp);
        }
        writer.thh();
        return;
    }
}
