/*
 * Turns table-related keyword tokens into table property writes by matching each keyword's text
 * against StringTable entries in a long if/else chain. Unmatched keywords fall through to
 * ProcessCellKeyword and then to TryApplyConditionalStyle, and the bool result tells the caller
 * whether the keyword was consumed. Several keywords only record a number in a field, so that a
 * later companion keyword can combine it with a unit or type. ResetRowState clears part of that
 * state at row boundaries. Every property write goes to the target chosen by GetTableProperties,
 * which depends on the current style and group depth.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class RtfTableKeywordHandler : ElementHandler
{
    internal RtfTableKeywordHandler(RtfReaderContext documentPartReader, DocumentWriter insider) : base(documentPartReader)
    {
        this.documentWriter = insider;
    }

    protected override bool ProcessTableKeyword(KeywordToken token)
    {
        // When agwz() reports true nothing is handled, and false tells the caller the keyword was
        // not consumed.
        if (this.agwz())
        {
            return false;
        }
        string text = token.aesq();
        // A token with no text skips the chain; ProcessCellKeyword passes it straight on to
        // TryApplyConditionalStyle.
        if (text == null)
        {
            return this.ProcessCellKeyword(token);
        }
        if (text == StringTable.cgza(1247412005))
        {
            // A header/footer node is first handled through buux. CloseNestedRows then runs before
            // ResetRowState, which hands the group depth to biak, so the nesting comparison still
            // sees the list styles as they were.
            if (this.agxa().GetHandler().buvg().NodeType == NodeType.HeaderFooter)
            {
                this.agxa().GetHandler().buux();
            }
            this.CloseNestedRows();
            this.ResetRowState();
            this.documentWriter.cdat();
            this.agxa().GetListStyles().biam(true);
        }
        else if (text == StringTable.cgza(1247411945))
        {
            this.agxa().GetListStyles().biak(true);
        }
        else if (text == StringTable.cgza(1247411705))
        {
            // The same value goes both to the list styles through biap and to property 5102.
            this.agxa().GetListStyles().biap(token.aeta());
            this.GetTableProperties().eekw(5102, token.aeta());
        }
        else if (text == StringTable.cgza(1247411685))
        {
            this.GetTableProperties().eekw(4340, token.aeta());
        }
        else if (text == StringTable.cgza(1247411573))
        {
            // The raw aess() result is stored as is here, while the 4350 branch below stores it
            // inverted.
            this.GetTableProperties().eekw(4240, token.aess());
        }
        else if (text == StringTable.cgza(1247411984))
        {
            // This keyword and the next ignore their parameter and always store a fixed value.
            this.GetTableProperties().eekw(4040, true);
        }
        else if (text == StringTable.cgza(1247411671))
        {
            this.GetTableProperties().eekw(4360, false);
        }
        else if (text == StringTable.cgza(1247411930))
        {
            // The six border keywords differ only in the property id passed to SetBorder.
            this.agxa().SetBorder(this.GetTableProperties(), 4060);
        }
        else if (text == StringTable.cgza(1247411878))
        {
            this.agxa().SetBorder(this.GetTableProperties(), 4080);
        }
        else if (text == StringTable.cgza(1247411825))
        {
            this.agxa().SetBorder(this.GetTableProperties(), 4050);
        }
        else if (text == StringTable.cgza(1247411788))
        {
            this.agxa().SetBorder(this.GetTableProperties(), 4070);
        }
        else if (text == StringTable.cgza(1247411743))
        {
            this.agxa().SetBorder(this.GetTableProperties(), 4090);
        }
        else if (text == StringTable.cgza(1247411720))
        {
            this.agxa().SetBorder(this.GetTableProperties(), 4100);
        }
        else if (text == StringTable.cgza(1247411514))
        {
            this.GetTableProperties().eekw(4210, token.aeta());
        }
        else if (text == StringTable.cgza(1247411422))
        {
            this.GetTableProperties().eekw(4270, token.aeta());
        }
        else if (text == StringTable.cgza(1247411393))
        {
            this.GetTableProperties().eekw(4220, token.aeta());
        }
        else if (text == StringTable.cgza(1247411325))
        {
            this.GetTableProperties().eekw(4280, token.aeta());
        }
        else if (text == StringTable.cgza(1247411382))
        {
            this.GetTableProperties().eekw(4350, !token.aess());
        }
        else if (text == StringTable.cgza(1247411649))
        {
            this.GetTableProperties().eekw(4380, false);
        }
        else if (text == StringTable.cgza(1247411635))
        {
            this.GetTableProperties().eekw(4380, true);
        }
        else if (text == StringTable.cgza(1247411629))
        {
            // One keyword sets bjdg, bjdi and property 5109 to the same value at once.
            this.GetTableProperties().bjdg(token.aeta());
            this.GetTableProperties().bjdi(token.aeta());
            this.GetTableProperties().eekw(5109, token.aeta());
        }
        else if (text == StringTable.cgza(1247411915))
        {
            // Padding takes two steps: the value keyword only stores a number, and the matching
            // unit keyword applies it only when its own parameter is 3. For example, a stored 108
            // followed by a unit of 3 calls bjdg(108), while any other unit leaves the properties
            // untouched. If the unit arrives first, whatever was stored earlier is applied, which
            // is 0 after ResetRowState.
            this.paddingLeft = token.aeta();
        }
        else if (text == StringTable.cgza(1247411251))
        {
            if (token.aeta() == 3)
            {
                this.GetTableProperties().bjdg(this.paddingLeft);
            }
        }
        else if (text == StringTable.cgza(1247411863))
        {
            this.paddingRight = token.aeta();
        }
        else if (text == StringTable.cgza(1247411235))
        {
            if (token.aeta() == 3)
            {
                this.GetTableProperties().bjdi(this.paddingRight);
            }
        }
        else if (text == StringTable.cgza(1247411810))
        {
            this.paddingTop = token.aeta();
        }
        else if (text == StringTable.cgza(1247411219))
        {
            if (token.aeta() == 3)
            {
                this.GetTableProperties().bjcl(this.paddingTop);
            }
        }
        else if (text == StringTable.cgza(1247411773))
        {
            this.paddingBottom = token.aeta();
        }
        else if (text == StringTable.cgza(1247411203))
        {
            if (token.aeta() == 3)
            {
                this.GetTableProperties().bjde(this.paddingBottom);
            }
        }
        else if (text == StringTable.cgza(1247411908))
        {
            // Spacing works the other way round: the type keyword casts its parameter to
            // PreferredWidthType, combines it with the value stored earlier by a spacing keyword,
            // and writes property 4290 only when fjba() accepts the result. Spacing values are not
            // cleared by ResetRowState, so a type keyword can pick up a value from an earlier row.
            PreferredWidth preferredWidth = PreferredWidth.fjar((PreferredWidthType)token.aeta(), this.spacingLeft);
            if (preferredWidth.fjba())
            {
                this.GetTableProperties().eekw(4290, preferredWidth);
            }
        }
        else if (text == StringTable.cgza(1247411840))
        {
            PreferredWidth preferredWidth2 = PreferredWidth.fjar((PreferredWidthType)token.aeta(), this.spacingRight);
            if (preferredWidth2.fjba())
            {
                this.GetTableProperties().eekw(4290, preferredWidth2);
            }
        }
        else if (text == StringTable.cgza(1247411795))
        {
            PreferredWidth preferredWidth3 = PreferredWidth.fjar((PreferredWidthType)token.aeta(), this.spacingTop);
            if (preferredWidth3.fjba())
            {
                this.GetTableProperties().eekw(4290, preferredWidth3);
            }
        }
        else if (text == StringTable.cgza(1247411758))
        {
            PreferredWidth preferredWidth4 = PreferredWidth.fjar((PreferredWidthType)token.aeta(), this.spacingBottom);
            if (preferredWidth4.fjba())
            {
                this.GetTableProperties().eekw(4290, preferredWidth4);
            }
        }
        else if (text == StringTable.cgza(1247411615))
        {
            // Only stored here; nothing is written until the matching type keyword arrives.
            this.spacingLeft = token.aeta();
        }
        else if (text == StringTable.cgza(1247411593))
        {
            this.spacingRight = token.aeta();
        }
        else if (text == StringTable.cgza(1247411691))
        {
            this.spacingTop = token.aeta();
        }
        else if (text == StringTable.cgza(1247411579))
        {
            this.spacingBottom = token.aeta();
        }
        else if (text == StringTable.cgza(1247409139))
        {
            // The value and type keywords each rebuild property 4230 from both stored halves, so
            // the pair works in either order and the later keyword completes it.
            this.preferredWidthValue = token.aeta();
            this.GetTableProperties().eekw(4230, PreferredWidth.fjar(this.preferredWidthType, this.preferredWidthValue));
        }
        else if (text == StringTable.cgza(1247409091))
        {
            this.preferredWidthType = (PreferredWidthType)token.aeta();
            this.GetTableProperties().eekw(4230, PreferredWidth.fjar(this.preferredWidthType, this.preferredWidthValue));
        }
        else if (text == StringTable.cgza(1247411556))
        {
            // Unlike the preferred width, the before-width uses the type stored earlier, so the
            // type keyword must come before the value keyword to take effect.
            int id = token.aeta();
            this.GetTableProperties().eekw(4260, PreferredWidth.fjar(this.widthBeforeType, id));
        }
        else if (text == StringTable.cgza(1247411355))
        {
            // Stored only for the next before-width value keyword.
            this.widthBeforeType = (PreferredWidthType)token.aeta();
        }
        else if (text == StringTable.cgza(1247411531))
        {
            int id2 = token.aeta();
            // Mirrors the before-width pair, writing property 4250 with widthAfterType.
            this.GetTableProperties().eekw(4250, PreferredWidth.fjar(this.widthAfterType, id2));
        }
        else if (text == StringTable.cgza(1247411336))
        {
            this.widthAfterType = (PreferredWidthType)token.aeta();
        }
        else if (text == StringTable.cgza(1247409073))
        {
            // ColorFactory.cdjg turns the numeric parameter into a color before it is stored under
            // 4120.
            this.GetTableProperties().eekw(4120, ColorFactory.cdjg(token.aeta()));
        }
        else if (text == StringTable.cgza(1247411971) || text == StringTable.cgza(1247409123))
        {
            // In each of these three branches, two different keyword texts feed the same property.
            this.GetTableProperties().eekw(4170, token.aeta());
        }
        else if (text == StringTable.cgza(1247411966) || text == StringTable.cgza(1247409107))
        {
            this.GetTableProperties().eekw(4190, token.aeta());
        }
        else if (text == StringTable.cgza(1247305438) || text == StringTable.cgza(1247409069))
        {
            this.GetTableProperties().eekw(4005, token.aeta());
        }
        else if (text == StringTable.cgza(1247411502))
        {
            // The first/last row and column keywords add a flag, while the two banding keywords
            // remove one; see ToggleStyleOption.
            this.ToggleStyleOption(TableStyleOptions.FirstRow);
        }
        else if (text == StringTable.cgza(1247411474))
        {
            this.ToggleStyleOption(TableStyleOptions.LastRow);
        }
        else if (text == StringTable.cgza(1247411434))
        {
            this.ToggleStyleOption(TableStyleOptions.FirstColumn);
        }
        else if (text == StringTable.cgza(1247411462))
        {
            this.ToggleStyleOption(TableStyleOptions.LastColumn);
        }
        else if (text == StringTable.cgza(1247411303))
        {
            this.ToggleStyleOption(TableStyleOptions.RowBands);
        }
        else if (text == StringTable.cgza(1247411273))
        {
            this.ToggleStyleOption(TableStyleOptions.ColumnBands);
        }
        else if (text == StringTable.cgza(1247411893))
        {
        }
        else
        {
            // Anything not matched goes on to cell handling. One matched keyword above has an
            // empty branch, so it is consumed with true but changes nothing.
            return this.ProcessCellKeyword(token);
        }
        return true;
    }

    private bool ProcessCellKeyword(KeywordToken token)
    {
        string text = token.aesq();
        if (text != null)
        {
            if (text == StringTable.cgza(1247409050))
            {
                // Only clears per-row state, without the nested-row, header/footer and writer
                // steps of the first branch in ProcessTableKeyword.
                this.ResetRowState();
                return true;
            }
            if (text == StringTable.cgza(1247408988))
            {
                this.GetTableProperties().eekw(4500, token.aeta());
                return true;
            }
            if (text == StringTable.cgza(1247408963))
            {
                this.GetTableProperties().eekw(4510, token.aeta());
                return true;
            }
            // Each of the 53 listed keywords is recognised, reported through WarnFormatting and
            // consumed with no property change. The ids are turned into text again on every call,
            // and the scan stops at the first match.
            foreach (int id in UnsupportedKeywordIds)
            {
                if (text == StringTable.cgza(id))
                {
                    this.agxa().WarnFormatting(token.aesq());
                    return true;
                }
            }
        }
        // Keywords outside every list, and tokens without text, get one last chance as a
        // conditional style selector.
        return this.TryApplyConditionalStyle(token);
    }

    private bool TryApplyConditionalStyle(KeywordToken token)
    {
        // This only applies inside a table style; outside one the keyword is reported as not
        // consumed.
        if (this.GetCurrentTableStyle() != null)
        {
            // styleKind is overwritten even when cdjj yields None, so an unrecognised keyword
            // inside a style clears any earlier selection before returning false.
            this.styleKind = ColorFactory.cdjj(token.aesq());
            if (this.styleKind != TableStyleKind.None)
            {
                return true;
            }
        }
        return false;
    }

    protected override bool TryApplyAlignment(KeywordToken token)
    {
        // Five parsers are tried in a fixed order, each returning int.MinValue for no match. The
        // first parser that recognises the text decides both the property id and the enum the
        // number is cast to, so text known to several parsers is treated as table alignment first.
        int num = AlignmentMaps.ParseTableAlignment(token.aesq());
        if (num != int.MinValue)
        {
            this.GetTableProperties().eekw(5101, (TableAlignment)num);
            return true;
        }
        num = AlignmentMaps.ParseHorizontalAlignment(token.aesq());
        if (num != int.MinValue)
        {
            this.GetTableProperties().eekw(4180, (HorizontalAlignment)num);
            return true;
        }
        num = AlignmentMaps.ParseVerticalAlignment(token.aesq());
        if (num != int.MinValue)
        {
            this.GetTableProperties().eekw(4200, (VerticalAlignment)num);
            return true;
        }
        num = AlignmentMaps.ParseHorizontalPosition(token.aesq());
        if (num != int.MinValue)
        {
            this.GetTableProperties().eekw(4150, (RelativeHorizontalPosition)num);
            return true;
        }
        num = AlignmentMaps.ParseVerticalPosition(token.aesq());
        if (num != int.MinValue)
        {
            this.GetTableProperties().eekw(4160, (RelativeVerticalPosition)num);
            return true;
        }
        return false;
    }

    private void CloseNestedRows()
    {
        // Closes only when biax() exceeds the group depth by more than one: at depth 1, biax 3
        // calls buug while biax 2 does nothing.
        if (this.agxa().GetListStyles().biax() > this.agxa().GetGroupStack().emtc() + 1)
        {
            this.agxa().GetHandler().buug();
        }
    }

    private void ResetRowState()
    {
        // Spacing values, preferredWidthType and the before/after width types are not cleared here
        // and carry into the next row.
        this.paddingLeft = 0;
        this.paddingRight = 0;
        this.paddingTop = 0;
        this.paddingBottom = 0;
        this.preferredWidthValue = 0;
        this.styleKind = TableStyleKind.None;
        this.agxa().GetListStyles().biak(this.agxa().GetGroupStack().emtc());
    }

    private void ToggleStyleOption(TableStyleOptions flag)
    {
        // Starts from the options already stored under 4140, or from Default2003 if none are set,
        // so repeated keywords accumulate.
        TableStyleOptions tableStyleOptions = this.GetTableProperties().bedl(4140) ? this.GetTableProperties().bjcx() : TableStyleOptions.Default2003;
        // Banding keywords remove their flag from the set and the other four add theirs; the whole
        // set is then written back.
        if (flag == TableStyleOptions.ColumnBands || flag == TableStyleOptions.RowBands)
        {
            tableStyleOptions &= ~flag;
        }
        else
        {
            tableStyleOptions |= flag;
        }
        this.GetTableProperties().eekw(4140, tableStyleOptions);
    }

    internal TableStyleKind GetStyleKind()
    {
        // Returns the selector last chosen by TryApplyConditionalStyle; it is None after
        // ResetRowState.
        return this.styleKind;
    }

    private TableStyle GetCurrentTableStyle()
    {
        if (this.agxa().HasRestrictedStyle())
        {
            // The cast requires the object from emta().dtlx() to be a TableStyleHolder whenever
            // HasRestrictedStyle is true; any other type throws InvalidCastException.
            return ((TableStyleHolder)this.agxa().GetGroupStack().emta().dtlx()).cbuh();
        }
        return null;
    }

    private TableProperties GetTableProperties()
    {
        // Inside a style, writes go to the style holder's own properties.
        if (this.agxa().HasRestrictedStyle())
        {
            return ((TableStyleHolder)this.agxa().GetGroupStack().emta().dtlx()).cbui();
        }
        // When the group depth differs from biax(), writes go to fallbackProperties, a private
        // object that lives as long as the handler and is never reset here, so such values
        // accumulate there.
        if (this.agxa().GetGroupStack().emtc() != this.agxa().GetListStyles().biax())
        {
            return this.fallbackProperties;
        }
        // Otherwise writes go to the current properties held by the list styles.
        return this.agxa().GetListStyles().bias();
    }

    private static readonly int[] UnsupportedKeywordIds =
    {
        1247410174, 1247410144, 1247409044, 1247409030, 1247409008, 1247408994,
        1247408946, 1247408929, 1247408912, 1247408903, 1247408886, 1247408869,
        1247408852, 1247408825, 1247408814, 1247408787, 1247408768, 1247408756,
        1247408728, 1247408716, 1247408688, 1247408676, 1247408648, 1247408636,
        1247408608, 1247408596, 1247408570, 1247408552, 1247408542, 1247408524,
        1247408498, 1247408480, 1247408470, 1247408455, 1247408432, 1247408417,
        1247408402, 1247408387, 1247408380, 1247408365, 1247408350, 1247408335,
        1247408312, 1247408297, 1247408281, 1247408265, 1247408249, 1247408233,
        1247408217, 1247408212, 1247408191, 1247408162, 1247408148
    };

    private readonly TableProperties fallbackProperties = new TableProperties();

    /// <summary>
    /// Padding values waiting for their unit keyword; ResetRowState sets them to 0.
    /// </summary>
    private int paddingLeft;

    private int paddingRight;

    private int paddingTop;

    private int paddingBottom;

    /// <summary>
    /// Spacing values read by the spacing type keywords; they are not cleared between rows.
    /// </summary>
    private int spacingLeft;

    private int spacingRight;

    private int spacingTop;

    private int spacingBottom;

    /// <summary>
    /// Only this value half of the preferred width is reset per row; the type half persists.
    /// </summary>
    private int preferredWidthValue;

    private PreferredWidthType preferredWidthType;

    private readonly DocumentWriter documentWriter;

    /// <summary>
    /// Types used by the next before-width and after-width value keywords, changed only by their
    /// own keywords.
    /// </summary>
    private PreferredWidthType widthBeforeType;

    private PreferredWidthType widthAfterType;

    /// <summary>
    /// Changed only by TryApplyConditionalStyle and ResetRowState.
    /// </summary>
    private TableStyleKind styleKind;
}
