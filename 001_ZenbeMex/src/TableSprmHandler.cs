/*
 * Applies table-level property elements by name. Each element's name is compared with strings that
 * StringTable2 looks up by integer key, and the matching branch does one of three things: writes a
 * value into a TableProperties target, stores it in a pending field, or calls into the context
 * returned by efmz(). HandleTableSprm tries its names first and passes unmatched elements to
 * HandleSharedSprm, which passes its own misses to TryReadTableKind. HandleAlignmentSprm tries
 * five enum name maps in order. Several values arrive in two parts, a number and a type, so those
 * results depend on the order of the elements. GetTableProperties decides on every write which
 * properties object receives it.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableSprmHandler : ElementReaderBase
{
    /// <summary>
    /// Names listed here are handed to efmz().cysd together with the element's name. IsSharedKey
    /// finds them with a linear scan.
    /// </summary>
    private static readonly int[] SharedKeys =
    {
        -2076648093, -2076647958, -2076649378, -2076649400, -2076649350, -2076649356,
        -2076649340, -2076649301, -2076649254, -2076649271, -2076649224, -2076649233,
        -2076648674, -2076648701, -2076648656, -2076648667, -2076648630, -2076648578,
        -2076648606, -2076648554, -2076648518, -2076648530, -2076648494, -2076648506,
        -2076648470, -2076648930, -2076648948, -2076648910, -2076648928, -2076648874,
        -2076648892, -2076648854, -2076648808, -2076648823, -2076648774, -2076648789,
        -2076648796, -2076648747, -2076648762, -2076648713, -2076648736, -2076648175,
        -2076648190, -2076648141, -2076648157, -2076648109, -2076648125, -2076648077,
        -2076648034, -2076648063, -2076648012, -2076647970, -2076648000
    };

    /// <summary>
    /// This and the next three fields hold a number until a later element supplies type 3.
    /// ResetState sets all four back to 0.
    /// </summary>
    private int pendingLeftPadding;

    private int pendingRightPadding;

    private int pendingLeftMargin;

    private int pendingRightMargin;

    /// <summary>
    /// The four widthValue fields are paired with a type by SetPositionWidth. ResetState does not
    /// clear them, so a stored width carries over to later tables handled by this instance.
    /// </summary>
    private int widthValue1;

    private int widthValue2;

    private int widthValue3;

    private int widthValue4;

    /// <summary>
    /// The horizontal value and type are recombined whenever either one arrives, so property 4230
    /// always reflects the latest pair.
    /// </summary>
    private int horizontalAnchorValue;

    private PreferredWidthType horizontalAnchorType;

    private readonly IResettable resettable;

    /// <summary>
    /// The vertical and right anchor types are only read when a later value element arrives.
    /// Setting one of these types writes nothing by itself.
    /// </summary>
    private PreferredWidthType verticalAnchorType;

    private PreferredWidthType rightAnchorType;

    private TableLayoutKind tableKind;

    /// <summary>
    /// Receives writes when the two values compared in GetTableProperties differ. Nothing in this
    /// class reads it back.
    /// </summary>
    private readonly TableProperties detachedProperties = new TableProperties();

    internal TableSprmHandler(ParserContext context, IResettable resettable)
        : base(context)
    {
        this.resettable = resettable;
    }

    /// <summary>
    /// A null name never matches. Every call performs a new Lookup, so a miss at the end of the
    /// chain costs one lookup per branch tried.
    /// </summary>
    private static bool Is(string name, int key)
    {
        return name != null && name == StringTable2.Lookup(key);
    }

    /// <summary>
    /// Returns false and does nothing while efmy() is true. Otherwise it returns true for any
    /// matched branch, or the result of HandleSharedSprm.
    /// </summary>
    protected override bool HandleTableSprm(ByteBuffer3 d)
    {
        if (efmy())
        {
            return false;
        }
        string name = d.dzop();
        // Start sequence: zzo runs first, and only when the current node is HeaderFooter. It is
        // followed by CloseNestedTableIfNeeded, ResetState, resettable.anmz and bvpl(true), in
        // that order, so ResetState reads bhnx after any zyx call.
        if (Is(name, -2076629841))
        {
            if (efmz().cysm().zzx().NodeType == NodeType.HeaderFooter)
            {
                efmz().cysm().zzo();
            }
            CloseNestedTableIfNeeded();
            ResetState();
            resettable.anmz();
            efmz().cysw().bvpl(true);
        }
        else if (Is(name, -2076629773))
        {
            efmz().cysw().bvpj(true);
        }
        else if (Is(name, -2076629053))
        {
            // dzoz is read twice here, and the same number goes both to bvpo and to property 5102.
            efmz().cysw().bvpo(d.dzoz());
            GetTableProperties().SetValue(5102, d.dzoz());
        }
        else if (Is(name, -2076629009))
        {
            GetTableProperties().SetValue(4340, d.dzoz());
        }
        else if (Is(name, -2076629377))
        {
            GetTableProperties().SetValue(4240, d.dzor());
        }
        else if (Is(name, -2076629798))
        {
            GetTableProperties().SetValue(4040, true);
        }
        else if (Is(name, -2076629479))
        {
            GetTableProperties().SetValue(4360, false);
        }
        else if (Is(name, -2076629780))
        {
            efmz().cysd(GetTableProperties(), 4060);
        }
        else if (Is(name, -2076629208))
        {
            efmz().cysd(GetTableProperties(), 4080);
        }
        else if (Is(name, -2076629125))
        {
            efmz().cysd(GetTableProperties(), 4050);
        }
        else if (Is(name, -2076629098))
        {
            efmz().cysd(GetTableProperties(), 4070);
        }
        else if (Is(name, -2076629087))
        {
            efmz().cysd(GetTableProperties(), 4090);
        }
        else if (Is(name, -2076629038))
        {
            efmz().cysd(GetTableProperties(), 4100);
        }
        else if (Is(name, -2076629364))
        {
            GetTableProperties().SetValue(4210, d.dzoz());
        }
        else if (Is(name, -2076629280))
        {
            GetTableProperties().SetValue(4270, d.dzoz());
        }
        else if (Is(name, -2076649205))
        {
            GetTableProperties().SetValue(4220, d.dzoz());
        }
        else if (Is(name, -2076649145))
        {
            GetTableProperties().SetValue(4280, d.dzoz());
        }
        else if (Is(name, -2076649160))
        {
            // The value read by dzor is stored inverted.
            GetTableProperties().SetValue(4350, !d.dzor());
        }
        else if (Is(name, -2076629493))
        {
            // This name and the next one write opposite values to the same key, 4380.
            GetTableProperties().SetValue(4380, false);
        }
        else if (Is(name, -2076629499))
        {
            GetTableProperties().SetValue(4380, true);
        }
        else if (Is(name, -2076629449))
        {
            // A single number sets left padding, right padding and key 5109 at once.
            GetTableProperties().SetLeftPadding(d.dzoz());
            GetTableProperties().SetRightPadding(d.dzoz());
            GetTableProperties().SetValue(5109, d.dzoz());
        }
        else if (Is(name, -2076629219))
        {
            pendingLeftPadding = d.dzoz();
        }
        else if (Is(name, -2076649083))
        {
            // Only type 3 applies the pending value. For example, a value element of 120 followed
            // by type 3 calls SetLeftPadding(120). Any other type leaves the padding unchanged and
            // keeps 120 pending.
            if (d.dzoz() == 3)
            {
                GetTableProperties().SetLeftPadding(pendingLeftPadding);
            }
        }
        else if (Is(name, -2076629159))
        {
            pendingRightPadding = d.dzoz();
        }
        else if (Is(name, -2076649035))
        {
            if (d.dzoz() == 3)
            {
                GetTableProperties().SetRightPadding(pendingRightPadding);
            }
        }
        else if (Is(name, -2076629132))
        {
            pendingLeftMargin = d.dzoz();
        }
        else if (Is(name, -2076649051))
        {
            if (d.dzoz() == 3)
            {
                GetTableProperties().SetLeftMargin(pendingLeftMargin);
            }
        }
        else if (Is(name, -2076629113))
        {
            pendingRightMargin = d.dzoz();
        }
        else if (Is(name, -2076649003))
        {
            if (d.dzoz() == 3)
            {
                GetTableProperties().SetRightMargin(pendingRightMargin);
            }
        }
        else if (Is(name, -2076629234))
        {
            // These four branches use the width stored by an earlier element. If the type element
            // arrives first, the width used is 0 or whatever value is left over from before.
            SetPositionWidth(d.dzoz(), widthValue1);
        }
        else if (Is(name, -2076629174))
        {
            SetPositionWidth(d.dzoz(), widthValue2);
        }
        else if (Is(name, -2076629147))
        {
            SetPositionWidth(d.dzoz(), widthValue3);
        }
        else if (Is(name, -2076629072))
        {
            SetPositionWidth(d.dzoz(), widthValue4);
        }
        else if (Is(name, -2076629471))
        {
            widthValue1 = d.dzoz();
        }
        else if (Is(name, -2076629421))
        {
            widthValue2 = d.dzoz();
        }
        else if (Is(name, -2076628995))
        {
            widthValue3 = d.dzoz();
        }
        else if (Is(name, -2076629427))
        {
            widthValue4 = d.dzoz();
        }
        else if (Is(name, -2076649019))
        {
            horizontalAnchorValue = d.dzoz();
            // Example: the value 500 arrives while the type is still at its default, so 4230 gets
            // (default, 500). When the type arrives later, 4230 is rewritten with that type and
            // 500.
            GetTableProperties().SetValue(4230, PreferredWidth.fits(horizontalAnchorType, horizontalAnchorValue));
        }
        else if (Is(name, -2076649451))
        {
            horizontalAnchorType = (PreferredWidthType)d.dzoz();
            GetTableProperties().SetValue(4230, PreferredWidth.fits(horizontalAnchorType, horizontalAnchorValue));
        }
        else if (Is(name, -2076629394))
        {
            int value4 = d.dzoz();
            // Uses whatever verticalAnchorType holds now. A type element that arrives after this
            // value does not change 4260.
            GetTableProperties().SetValue(4260, PreferredWidth.fits(verticalAnchorType, value4));
        }
        else if (Is(name, -2076649171))
        {
            verticalAnchorType = (PreferredWidthType)d.dzoz();
        }
        else if (Is(name, -2076629347))
        {
            int value8 = d.dzoz();
            GetTableProperties().SetValue(4250, PreferredWidth.fits(rightAnchorType, value8));
        }
        else if (Is(name, -2076649134))
        {
            rightAnchorType = (PreferredWidthType)d.dzoz();
        }
        else if (Is(name, -2076649413))
        {
            GetTableProperties().SetValue(4120, PropertyHelper.angw(d.dzoz()));
        }
        else if (Is(name, -2076629803) || Is(name, -2076648971))
        {
            // This branch and the next two each accept two different names that write the same
            // key.
            GetTableProperties().SetValue(4170, d.dzoz());
        }
        else if (Is(name, -2076629824) || Is(name, -2076648987))
        {
            GetTableProperties().SetValue(4190, d.dzoz());
        }
        else if (Is(name, -2076621600) || Is(name, -2076649417))
        {
            GetTableProperties().SetValue(4005, d.dzoz());
        }
        else if (Is(name, -2076629328))
        {
            // Each of these six branches sets or clears one flag in key 4140. See
            // ToggleStyleOption.
            ToggleStyleOption(TableStyleOptions.FirstRow);
        }
        else if (Is(name, -2076629340))
        {
            ToggleStyleOption(TableStyleOptions.LastRow);
        }
        else if (Is(name, -2076629252))
        {
            ToggleStyleOption(TableStyleOptions.FirstColumn);
        }
        else if (Is(name, -2076629304))
        {
            ToggleStyleOption(TableStyleOptions.LastColumn);
        }
        else if (Is(name, -2076649111))
        {
            ToggleStyleOption(TableStyleOptions.RowBands);
        }
        else if (Is(name, -2076649069))
        {
            ToggleStyleOption(TableStyleOptions.ColumnBands);
        }
        else if (Is(name, -2076629185))
        {
        }
        else
        {
            // The shared handler's result becomes this method's result.
            return HandleSharedSprm(d);
        }
        // Every matched branch reaches this line, including the empty one, so that name counts as
        // handled even though it changes nothing.
        return true;
    }

    /// <summary>
    /// Writes 4290 only when fiub() accepts the built width. Otherwise the earlier value stays. All
    /// four width pairs share key 4290, so the last one accepted wins.
    /// </summary>
    private void SetPositionWidth(int type, int value)
    {
        PreferredWidth preferredWidth = PreferredWidth.fits((PreferredWidthType)type, value);
        if (preferredWidth.fiub())
        {
            GetTableProperties().SetValue(4290, preferredWidth);
        }
    }

    /// <summary>
    /// Reads the name again. The key -2076649428 only runs ResetState.
    /// </summary>
    private bool HandleSharedSprm(ByteBuffer3 d)
    {
        string name = d.dzop();
        if (Is(name, -2076649428))
        {
            ResetState();
        }
        else if (Is(name, -2076649370))
        {
            GetTableProperties().SetValue(4500, d.dzoz());
        }
        else if (Is(name, -2076649323))
        {
            GetTableProperties().SetValue(4510, d.dzoz());
        }
        else if (IsSharedKey(name))
        {
            efmz().cysd(d.dzop());
        }
        else
        {
            return TryReadTableKind(d);
        }
        return true;
    }

    private static bool IsSharedKey(string name)
    {
        foreach (int key in SharedKeys)
        {
            if (Is(name, key))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// tableKind changes only while a current table style exists. The mapped kind is stored before
    /// the check, so a None result still overwrites the earlier kind but returns false.
    /// </summary>
    private bool TryReadTableKind(ByteBuffer3 d)
    {
        if (GetCurrentTableStyle() != null)
        {
            tableKind = PropertyHelper.angz(d.dzop());
            if (tableKind != TableLayoutKind.None)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// int.MinValue marks no match. The maps are tried in a fixed order, so a name found in more
    /// than one map goes to the earliest.
    /// </summary>
    protected override bool HandleAlignmentSprm(ByteBuffer3 d)
    {
        int num = EnumNameMaps.TableAlignmentValue(d.dzop());
        if (num != int.MinValue)
        {
            GetTableProperties().SetValue(5101, (TableAlignment)num);
            return true;
        }
        num = EnumNameMaps.HorizontalAlignmentValue(d.dzop());
        if (num != int.MinValue)
        {
            GetTableProperties().SetValue(4180, (ZenbeMex.Drawing.HorizontalAlignment)num);
            return true;
        }
        num = EnumNameMaps.VerticalAlignmentValue(d.dzop());
        if (num != int.MinValue)
        {
            GetTableProperties().SetValue(4200, (ZenbeMex.Drawing.VerticalAlignment)num);
            return true;
        }
        num = EnumNameMaps.RelativeHorizontalValue(d.dzop());
        if (num != int.MinValue)
        {
            GetTableProperties().SetValue(4150, (ZenbeMex.Drawing.RelativeHorizontalPosition)num);
            return true;
        }
        num = EnumNameMaps.RelativeVerticalValue(d.dzop());
        if (num != int.MinValue)
        {
            GetTableProperties().SetValue(4160, (ZenbeMex.Drawing.RelativeVerticalPosition)num);
            return true;
        }
        return false;
    }

    private void CloseNestedTableIfNeeded()
    {
        // zyx runs once, and only when bvpw exceeds bhnx by more than one. For example, bvpw 3 and
        // bhnx 1 gives 3 > 2, so zyx is called. bvpw 2 gives 2 > 2, which is false.
        if (efmz().cysw().bvpw() > efmz().cysq().bhnx() + 1)
        {
            efmz().cysm()
                .zyx();
        }
    }

    /// <summary>
    /// Clears the pending paddings, the margins, the horizontal value and tableKind. It leaves the
    /// width fields, the anchor types and detachedProperties as they are, then sets bvpj to the
    /// current bhnx.
    /// </summary>
    private void ResetState()
    {
        pendingLeftPadding = 0;
        pendingRightPadding = 0;
        pendingLeftMargin = 0;
        pendingRightMargin = 0;
        horizontalAnchorValue = 0;
        tableKind = TableLayoutKind.None;
        efmz().cysw().bvpj(efmz().cysq().bhnx());
    }

    private void ToggleStyleOption(TableStyleOptions d)
    {
        // When 4140 is absent, the options start as RowBands and ColumnBands. The four row and
        // column flags are OR'ed in, while the two band flags are removed, so no flag is ever
        // flipped. For example, FirstRow on an empty table gives RowBands, ColumnBands and
        // FirstRow; RowBands after that leaves ColumnBands and FirstRow.
        TableStyleOptions tableStyleOptions = (GetTableProperties().ContainsKey(4140) ? ((TableStyleOptions)GetTableProperties().GetStyleOptions()) : (TableStyleOptions.RowBands | TableStyleOptions.ColumnBands));
        tableStyleOptions = ((d != TableStyleOptions.RowBands && d != TableStyleOptions.ColumnBands) ? (tableStyleOptions | d) : (tableStyleOptions & ~d));
        GetTableProperties().SetValue(4140, tableStyleOptions);
    }

    /// <summary>
    /// Returns the kind last stored by TryReadTableKind. After ResetState it is None.
    /// </summary>
    internal TableLayoutKind GetTableKind()
    {
        return tableKind;
    }

    /// <summary>
    /// Returns null unless cysx() is true. The cast throws InvalidCastException if cxed() is not a
    /// StyleAdapter.
    /// </summary>
    private ZenbeMex.TableStyle GetCurrentTableStyle()
    {
        if (efmz().cysx())
        {
            return ((StyleAdapter)efmz().cysq().bhnv().cxed()).agah();
        }
        return null;
    }

    /// <summary>
    /// The style check comes first, so while cysx() is true, writes go to the style even when the
    /// two values differ. Otherwise a mismatch sends writes to detachedProperties, and a match
    /// sends them to bvpr().
    /// </summary>
    private TableProperties GetTableProperties()
    {
        if (efmz().cysx())
        {
            return ((StyleAdapter)efmz().cysq().bhnv().cxed()).agai();
        }
        if (efmz().cysq().bhnx() != efmz().cysw().bvpw())
        {
            return detachedProperties;
        }
        return efmz().cysw().bvpr();
    }
}
