/*
 * Builds styles from style-sheet control words. BeginStyleByType or StartDefaultStyle opens a
 * pending style. ApplyStyleAttribute fills it in, either directly or through the paragraph,
 * numbering and table handlers. Those handlers write into the same pending style because they
 * receive this adapter as their IListFormatHost. ApplyStyleAliases or FinishStyle then registers
 * the style and clears it. When the style sheet ends, EndStyle settles the link states queued for
 * every registered style.
 */
using System;

internal sealed partial class StyleAdapter : ControlWordHandler, IListFormatHost
{
    /// <summary>
    /// Tracks the style indices already registered, so that a repeated index is not registered a
    /// second time in CommitStyle.
    /// </summary>
    private readonly UniqueSet<int> definedStyleIndices = new UniqueSet<int>();

    private readonly NumberFormatHandler numberFormatHandler;

    private readonly RtfParagraphTokenHandler paragraphHandler;

    private readonly wzp fallbackHandler;

    private readonly apg tableFormatHandler;

    private readonly TableSprmHandler tableHandler;

    private readonly qls linkStates;

    /// <summary>
    /// This is the index of the pending style. CommitStyle uses it to check for duplicates and
    /// passes it to ColorProvider.cpzl along with the style's finn() value.
    /// </summary>
    private int styleIndex;

    private ZenbeMex.Style currentStyle;

    private StyleLinkState currentLinkState;

    internal StyleAdapter(ParserContext d)
        : base(d)
    {
        numberFormatHandler = new NumberFormatHandler(d, (IListFormatHost)this);
        paragraphHandler = new RtfParagraphTokenHandler(d, (IListFormatHost)this);
        tableFormatHandler = new apg(d);
        tableHandler = new TableSprmHandler(d, tableFormatHandler);
        fallbackHandler = new wzp(d);
        linkStates = new qls();
    }

    internal override void BeginStyleByType(ByteBuffer3 d)
    {
        switch (cbxk().coze())
        {
            case NodeKind4.ParagraphStyle:
                CreateStyle(ZenbeMex.StyleType.Paragraph, d.dzoz());
                break;
            case NodeKind4.CharacterStyle:
                CreateStyle(ZenbeMex.StyleType.Character, d.dzoz());
                break;
            case NodeKind4.TableStyle:
                CreateStyle(ZenbeMex.StyleType.Table, d.dzoz());
                break;
        }
    }

    internal override void EndStyle()
    {
        if (cbxk().coze() == NodeKind4.StyleSheet)
        {
            linkStates.dpyq(ColorProvider);
        }
    }

    internal override void StartDefaultStyle()
    {
        // The default style uses index 0 and is created only when definedStyleIndices.ehts(0) is
        // false inside a style sheet. definedStyleIndices.ehtr() runs right after, once the style
        // is created.
        if (cbxk().coze() == NodeKind4.StyleSheet && !definedStyleIndices.ehts(0))
        {
            CreateStyle(ZenbeMex.StyleType.Paragraph, 0);
            definedStyleIndices.ehtr();
        }
    }

    internal override void FinishStyle()
    {
        // A pending style that was never given a name through ApplyStyleAliases is committed here
        // under a fixed looked-up name with no aliases.
        if (cbxk().coze() == NodeKind4.StyleSheet && currentStyle != null)
        {
            CommitStyle(StringTable2.Lookup(-2076829780), null);
        }
    }

    internal override void ApplyStyleAttribute(ByteBuffer3 d)
    {
        // Attributes that arrive when no style is pending are dropped.
        if (currentStyle == null)
        {
            return;
        }
        // The control word's name is compared against looked-up strings. The first three store
        // their integer parameter on the link state. Unrecognised names are handed to
        // HandleStyleProperty.
        string text = d.dzop();
        if (text == StringTable2.Lookup(-2076629556))
        {
            currentLinkState.arox = d.dzoz();
        }
        else if (text == StringTable2.Lookup(-2076630004))
        {
            currentLinkState.aroy = d.dzoz();
        }
        else if (text == StringTable2.Lookup(-2076629953))
        {
            currentLinkState.aroz = d.dzoz();
        }
        else if (text == StringTable2.Lookup(-2076629508))
        {
            currentStyle.AutomaticallyUpdate = true;
        }
        else if (text == StringTable2.Lookup(-2076629974))
        {
            currentStyle.finj(true);
        }
        else if (text == StringTable2.Lookup(-2076629947))
        {
            currentStyle.SemiHidden = true;
        }
        else if (text == StringTable2.Lookup(-2076629524))
        {
            currentStyle.IsQuickStyle = true;
        }
        else if (text == StringTable2.Lookup(-2076629857))
        {
            currentStyle.Priority = d.dzoz();
        }
        else if (text == StringTable2.Lookup(-2076629910))
        {
            currentStyle.UnhideWhenUsed = true;
        }
        else if (text == StringTable2.Lookup(-2076629925))
        {
            currentStyle.Locked = true;
        }
        else if (text == StringTable2.Lookup(-2076629874))
        {
            currentStyle.fins(true);
        }
        else if (text == StringTable2.Lookup(-2076629988))
        {
            currentStyle.fink(true);
        }
        else if (text == StringTable2.Lookup(-2076629827))
        {
            currentStyle.finl(true);
        }
        else if (text == StringTable2.Lookup(-2076629932))
        {
            currentStyle.fins(d.dzoz());
        }
        else
        {
            HandleStyleProperty(d);
        }
    }

    internal override void ApplyStyleAliases(ByteBuffer3 d)
    {
        // If dzou() is true, the method returns without committing the style, so it stays pending.
        if (d.dzou())
        {
            return;
        }
        // The text is split on commas and each part is trimmed. The first part becomes the name
        // and the rest become aliases. For example, "Heading, H1 , Title" gives the name "Heading"
        // and the aliases {"H1","Title"}. A single name gives an empty alias array.
        string[] array = d.dzot().Split(new char[1] { ',' });
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = array[i].Trim();
        }
        string[] array2 = new string[array.Length - 1];
        Array.Copy(array, 1, array2, 0, array2.Length);
        CommitStyle(array[0], array2);
    }

    internal override ControlWordHandler TryEnterStyle(ControlWord d)
    {
        NodeKind4 kind = d.coze();
        if (kind == NodeKind4.ParagraphStyle || kind == NodeKind4.CharacterStyle || kind == NodeKind4.TableStyle)
        {
            return this;
        }
        return null;
    }

    /// <summary>
    /// Each handler's efmy is tried in turn, and the first one that returns true consumes the word.
    /// A recognised text orientation goes straight to agac without passing through the table-format
    /// and fallback handlers. Anything left over also ends up at agac.
    /// </summary>
    private void HandleStyleProperty(ByteBuffer3 d)
    {
        if (!paragraphHandler.efmy(d) && !numberFormatHandler.efmy(d) && !tableHandler.efmy(d))
        {
            if (StyleCodeWriter.ToTextOrientation(d.dzop()) != int.MinValue)
            {
                agac(d);
            }
            else if (!tableFormatHandler.efmy(d) && !fallbackHandler.efmy(d))
            {
                agac(d);
            }
        }
    }

    /// <summary>
    /// Priority starts at 99 until a Priority attribute overrides it. The link state is queued only
    /// when the style is successfully registered in CommitStyle.
    /// </summary>
    private void CreateStyle(ZenbeMex.StyleType d, int e)
    {
        styleIndex = e;
        currentStyle = ZenbeMex.Style.finj(d);
        currentStyle.Priority = 99;
        currentLinkState = new StyleLinkState(currentStyle);
    }

    private void CommitStyle(string d, string[] e)
    {
        // With an invalid name or no pending style, the method returns before currentStyle is
        // cleared.
        if (!StringHelper.IsValid(d))
        {
            return;
        }
        if (currentStyle == null)
        {
            return;
        }
        ZenbeMex.Style style = cbxl().Styles.fipv(d, false);
        // Outside table layout, an existing style with this name that is not a user style is
        // removed. Its finn() value is carried over to the new style.
        if (style != null && GetLayoutKind() == TableLayoutKind.None && style.StyleIdentifier != ZenbeMex.StyleIdentifier.User)
        {
            int num = style.finn();
            cbxl().Styles.fipv(style);
            currentStyle.finj(num, false);
        }
        PropertyHelper.ango(currentStyle.finy());
        StyleSpacingAdjuster.AdjustStyle((ILegacyCollection)currentStyle.finy());
        currentStyle.finz().bfvw(400);
        if (GetLayoutKind() == TableLayoutKind.None)
        {
            // Registration happens only for an index not seen before and only while Styles.fiqj()
            // holds. Otherwise the style is dropped. Its link state is then not queued, and it is
            // replaced when the next style is created.
            if (!definedStyleIndices.ehts(styleIndex) && cbxl().Styles.fiqj())
            {
                xhq.ezwf(d, cbxl().Styles, false, true, false, currentStyle);
                ColorProvider.cpzl(styleIndex, currentStyle.finn());
                cbxl().Styles.fipv(currentStyle, e);
                definedStyleIndices.Add(styleIndex);
                linkStates.Add(currentLinkState);
                currentLinkState = null;
            }
        }
        else if (GetTableStyle() != null && style != null && style.Type == ZenbeMex.StyleType.Table)
        {
            CopyTableStyle(GetTableStyle(), (ZenbeMex.TableStyle)style);
        }
        // For the Normal style, each of the three font properties is filled from ColorProvider
        // defaults only when the matching cyss() field is -1 and the style does not already set
        // that property.
        if (currentStyle != null && currentStyle.StyleIdentifier == ZenbeMex.StyleIdentifier.Normal)
        {
            if (ColorProvider.cyss().egql == -1 && !currentStyle.finz().bfvz(230))
            {
                currentStyle.finz().afgd(ColorProvider.cyrd.afhq());
            }
            if (ColorProvider.cyss().egqn == -1 && !currentStyle.finz().bfvz(240))
            {
                currentStyle.finz().afgn(ColorProvider.cyrd.afhs());
            }
            if (ColorProvider.cyss().egqo == -1 && !currentStyle.finz().bfvz(270))
            {
                currentStyle.finz().afgp(ColorProvider.cyrd.afht());
            }
        }
        currentStyle = null;
    }

    /// <summary>
    /// This dereferences currentStyle without checking it, so the list handlers may call it only
    /// while a style is pending.
    /// </summary>
    FontProperties IListFormatHost.bmum()
    {
        return currentStyle.finz();
    }

    ParagraphFormatData2 IListFormatHost.bmun()
    {
        return currentStyle.finy();
    }

    internal ZenbeMex.TableStyle GetTableStyle()
    {
        return currentStyle as ZenbeMex.TableStyle;
    }

    internal TableProperties GetTableBorderFormat()
    {
        if (GetTableStyle() == null)
        {
            return null;
        }
        return GetTableStyle().fisi();
    }

    internal TableProperties GetTableCellFormat()
    {
        if (GetTableStyle() == null)
        {
            return null;
        }
        return GetTableStyle().fisk();
    }

    internal CellProperties GetTableShading()
    {
        if (GetTableStyle() == null)
        {
            return null;
        }
        return GetTableStyle().fism();
    }

    /// <summary>
    /// A pending style that is not a table style always counts as None. This sends it through the
    /// normal registration path in CommitStyle.
    /// </summary>
    private TableLayoutKind GetLayoutKind()
    {
        if (GetTableStyle() == null)
        {
            return TableLayoutKind.None;
        }
        return tableHandler.GetTableKind();
    }
}
