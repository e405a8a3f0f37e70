///<summary>
///  Imports style definitions and registers them in the document's style collection.
///</summary>
internal sealed partial class StyleImporter : ChildHandler, IListLevelTarget
{
    /// <summary>
    /// Builds the sub-handlers that DispatchAttribute tries in turn. The property and list-level
    /// handlers receive this instance as IListLevelTarget, so their changes reach mStyle through
    /// ayiw and ayix. The table handler shares mTableCellHandler.
    /// </summary>
    internal StyleImporter(RtfReaderState d) : base(d)
    {
        mPropertyHandler = new PropertyCommandHandler(d, (IListLevelTarget)this);
        mListLevelHandler = new ListLevelTextHandler(d, (IListLevelTarget)this);
        mTableCellHandler = new TableCellCommandHandler(d);
        mTableHandler = new tku(d, mTableCellHandler);
        mGenericHandler = new oxv(d);
        mStyles = new klo();
    }

    internal override void ApplyStyleProperty(ValueBuffer d)
    {
        // The current token kind picks the style type, and the value gives the style id. Any other
        // kind is ignored. The style created here stays pending until InsertStyle registers it.
        switch (this.bjog().ebmc())
        {
            case CompatMode.cqqt:
                this.BeginStyle(ZenbeMex.StyleType.Paragraph, d.ParseInt());
                break;
            case CompatMode.cqqu:
                this.BeginStyle(ZenbeMex.StyleType.Character, d.ParseInt());
                break;
            case CompatMode.cqqv:
                this.BeginStyle(ZenbeMex.StyleType.Table, d.ParseInt());
                break;
        }
    }

    internal override void CommitListStyle()
    {
        // For the cqqs kind only, the StyleHolder entries queued by InsertStyle are handed to cjft
        // together with bjod.
        if (this.bjog().ebmc() == CompatMode.cqqs)
            this.mStyles.cjft(bjod);
    }

    internal override void EnsureDefaultParagraphStyle()
    {
        // Starts a paragraph style with id 0 when the token kind is cqqs and id 0 is not yet in
        // mInsertedStyles, then calls eidz on that set.
        if (this.bjog().ebmc() == CompatMode.cqqs && (!this.mInsertedStyles.eiea(0)))
        {
            this.BeginStyle(ZenbeMex.StyleType.Paragraph, 0);
            this.mInsertedStyles.eidz();
        }
    }

    internal override void ApplyCharacterStyleDefaults()
    {
        // For the cqqs kind with a style pending, the style is inserted under a fixed name from
        // the string table and gets no extra arguments.
        if (this.bjog().ebmc() == CompatMode.cqqs && this.mStyle != null)
            this.InsertStyle(StringTable.cgza(1247226380), null);
    }

    internal override void ApplyStyleAttribute(ValueBuffer d)
    {
        // Attributes that arrive before BeginStyle, or after InsertStyle has cleared mStyle, are
        // ignored. While mStyle is non-null, mListItem is non-null too, because BeginStyle sets
        // both and InsertStyle clears mStyle at the end.
        if (this.mStyle == null)
            return;

        string name = d.GetAsString();
        // Names are tested in order, and the first match wins. fiuo receives a flag for one name
        // and a parsed number for another. Any unmatched name goes to DispatchAttribute.
        if (name == StringTable.cgza(1247412218))
            this.mListItem.bpow = d.ParseInt();
        else if (name == StringTable.cgza(1247412154))
            this.mListItem.SecondValue = d.ParseInt();
        else if (name == StringTable.cgza(1247412149))
            this.mListItem.bpoy = d.ParseInt();
        else if (name == StringTable.cgza(1247412202))
            this.mStyle.AutomaticallyUpdate = true;
        else if (name == StringTable.cgza(1247412128))
            this.mStyle.fiuf(true);
        else if (name == StringTable.cgza(1247412083))
            this.mStyle.SemiHidden = true;
        else if (name == StringTable.cgza(1247412186))
            this.mStyle.IsQuickStyle = true;
        else if (name == StringTable.cgza(1247412053))
            this.mStyle.Priority = d.ParseInt();
        else if (name == StringTable.cgza(1247412064))
            this.mStyle.UnhideWhenUsed = true;
        else if (name == StringTable.cgza(1247412113))
            this.mStyle.Locked = true;
        else if (name == StringTable.cgza(1247412036))
            this.mStyle.fiuo(true);
        else if (name == StringTable.cgza(1247412170))
            this.mStyle.fiug(true);
        else if (name == StringTable.cgza(1247412011))
            this.mStyle.fiuh(true);
        else if (name == StringTable.cgza(1247412098))
            this.mStyle.fiuo(d.ParseInt());
        else
            this.DispatchAttribute(d);
    }

    internal override void ApplyStyleDirective(ValueBuffer a)
    {
        if (a.IsNullMarker())
            return;

        // A value such as "Heading, a, b" yields the name "Heading" and the arguments ["a", "b"].
        // Text without commas yields one element, so the argument array is empty.
        string[] array = a.GetTextWithoutTerminator().Split(',');
        for (int n = 0; n < array.Length; ++n)
            array[n] = array[n].Trim();

        string[] insertStyleArgs = new string[array.Length - 1];
        System.Array.Copy(array, 1, insertStyleArgs, 0, insertStyleArgs.Length);
        this.InsertStyle(array[0], insertStyleArgs);
    }

    internal override ChildHandler AcceptsStyleToken(ChildContext bq)
    {
        // Returns this handler only for the three kinds that start a paragraph, character or table
        // style.
        switch (bq.ebmc())
        {
            case CompatMode.cqqt:
            case CompatMode.cqqu:
            case CompatMode.cqqv:
                return this;
            default:
                return null;
        }
    }

    /// <summary>
    /// Dispatch the node.
    /// </summary>
    private void DispatchAttribute(ValueBuffer a)
    {
        // The first handler that returns true consumes the attribute. Names known to
        // OptionMappings are sent to bjof before the table-cell and generic handlers are tried,
        // and anything those handlers reject also reaches bjof.
        if (this.mListLevelHandler.agwz(a) == true)
            return;
        if (this.mPropertyHandler.agwz(a) == true)
            return;
        if (this.mTableHandler.agwz(a) == true)
            return;
        if (OptionMappings.dxsu(a.GetAsString()) != int.MinValue)
            this.bjof(a);
        else if (this.mTableCellHandler.agwz(a) == true)
            return;
        else if (this.mGenericHandler.agwz(a) == true)
            return;
        else
            this.bjof(a);
    }

    /// <summary>
    /// Common routine for inserting a new style.
    /// </summary>
    private void BeginStyle(ZenbeMex.StyleType s, int a)
    {
        // Store this so that we can use it later as the id of the current style.
        this.mCurrentStyleId = a;

        // Each new style starts with priority 99 until a Priority attribute overwrites it.
        // mListItem wraps this same style, so its list values are applied to the object that is
        // later registered.
        this.mStyle = ZenbeMex.Style.fiuf(s);
        this.mStyle.Priority = 99;
        this.mListItem = new StyleHolder(mStyle);
    }

    /// <summary>
    /// Common routine to create and insert a style.
    /// </summary>
    private void InsertStyle(string a, string[] insertStyleArgs)
    {
        // Without a usable name or a pending style the method returns early, and mStyle stays
        // pending.
        if (StringHelper.dwlf(a) == false)
            return;
        // No need to process any further if we couldn't create the style correctly.
        if (this.mStyle == null)
            return;

        // Return the style with matching id if it exists.
        ZenbeMex.Style s = this.bjoh().Styles.fiwt(WordEnumConverter.ResolveStringAlias(a), false);
        // A matching built-in style that is not a table-style variant is passed back to fiwt. Its
        // fiuj value is carried onto the new style through fiuf.
        if ((s != null) && (this.GetTableStyleOptions() == TableStyleOptions2.None) && !(s.StyleIdentifier == ZenbeMex.StyleIdentifier.User))
        {
            int i = s.fiuj();
            this.bjoh().Styles.fiwt(s);
            this.mStyle.fiuf(i, false);
        }

        DocumentFormatConverter.InitializeLockFlags(mStyle.fiuu());
        kqq.cklm((IRevisionAccessor2)mStyle.fiuu());
        mStyle.fiuv().bedi(400);

        if (this.GetTableStyleOptions() == TableStyleOptions2.None)
        {
            // Each style id is registered at most once, and only while Styles.fixi() is true. The
            // id is mapped to the style's fiuj value in bjod, the style is added with its
            // arguments, and mListItem is queued for CommitListStyle.
            if (!this.mInsertedStyles.eiea(this.mCurrentStyleId) && this.bjoh().Styles.fixi())
            {
                nyu.datn(a, this.bjoh().Styles, false, true, false, mStyle);

                this.bjod.WriteValue((object)this.mCurrentStyleId, mStyle.fiuj());
                this.bjoh().Styles.fiwt(this.mStyle, insertStyleArgs);
                this.mInsertedStyles.eidy(this.mCurrentStyleId);

                this.mStyles.Add(this.mListItem);
                this.mListItem = null; // Just to make sure this is not accidently used again.
            }
        }
        else if ((this.AsTableStyle() != null) && s != null)
        {
            // Combine table-specific formatting.
            if (s.Type == ZenbeMex.StyleType.Table)
                this.cbue(AsTableStyle(), (ZenbeMex.TableStyle)s);
        }

        // For the Normal style, each default font from DocumentDefaults is copied in only when the
        // matching language-info field is -1 and the style has no value under that property key.
        if (this.mStyle != null && this.mStyle.StyleIdentifier == ZenbeMex.StyleIdentifier.Normal)
        {
            if ((this.bjod.GetLanguageInfo().aopt == -1) && !this.mStyle.fiuv().bedl(230))
                this.mStyle.fiuv().dhbr(bjod.DocumentDefaults.AsciiFontName());
            if ((this.bjod.GetLanguageInfo().aopv == -1) && !this.mStyle.fiuv().bedl(240))
                this.mStyle.fiuv().dhca(bjod.DocumentDefaults.HAnsiFontName());
            if ((this.bjod.GetLanguageInfo().aopw == -1) && !this.mStyle.fiuv().bedl(270))
                this.mStyle.fiuv().dhcc(this.bjod.DocumentDefaults.ComplexFontName());
        }
        // mStyle is cleared on every path that reaches here, so later attributes are ignored until
        // the next BeginStyle.
        this.mStyle = null;
    }

    /// <summary>
    /// Both interface members read mStyle directly, so they need a pending style; with mStyle null
    /// the call throws NullReferenceException.
    /// </summary>
    PropertyBag4 IListLevelTarget.ayiw()
    {
        return mStyle.fiuv();
    }

    ParagraphFormat3 IListLevelTarget.ayix()
    {
        return mStyle.fiuu();
    }

    /// <summary>
    /// Return the created style as a TableStyle or if it wasn't possible null.
    /// </summary>
    internal ZenbeMex.TableStyle AsTableStyle()
    {
        // Returns null when no style is pending or the pending style is not a table style. The
        // three getters below then also return null.
        return this.mStyle as ZenbeMex.TableStyle;
    }

    internal RowFormat GetRowBorders()
    {
        var tableStyle = AsTableStyle();
        if (tableStyle == null)
            return null;

        return tableStyle.fizh();
    }

    internal RowFormat GetCellBorders()
    {
        var tableStyle = AsTableStyle();
        if (tableStyle == null)
            return null;

        return tableStyle.fizj();
    }

    internal CellFormatting GetTableShading()
    {
        var tableStyle = AsTableStyle();
        if (tableStyle == null)
            return null;

        return tableStyle.fizl();
    }

    private TableStyleOptions2 GetTableStyleOptions()
    {
        // Non-table styles always report None, which sends InsertStyle down the registration path.
        if (this.AsTableStyle() == null)
            return TableStyleOptions2.None;
        return this.mTableHandler.efmb();
    }

    private readonly PropertyCommandHandler mPropertyHandler;
    private readonly ListLevelTextHandler mListLevelHandler;
    private readonly oxv mGenericHandler;
    private readonly TableCellCommandHandler mTableCellHandler;
    private readonly tku mTableHandler;
    private readonly klo mStyles;
    private int mCurrentStyleId;
    private ZenbeMex.Style mStyle;
    private StyleHolder mListItem;
    /// <summary>
    /// Ids of the styles already registered by InsertStyle. A repeated id is not added a second
    /// time.
    /// </summary>
    private readonly UniqueSet<int> mInsertedStyles = new UniqueSet<int>();
}
