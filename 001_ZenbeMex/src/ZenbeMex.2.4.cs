internal partial class Fqa : sqa
{
    /// <summary>
    /// Set only by InitHyperlink during construction, from the first field or span that offers a
    /// hyperlink; it stays null when none is found or VO.d rejects the value.
    /// </summary>
    private string hyperlinkAddress;

    private string hyperlinkBookmark;

    private string hyperlinkScreenTip;

    /// <summary>
    /// Stored and returned as is; nothing in this class reads it.
    /// </summary>
    private cu userData;

    /// <summary>
    /// Filled lazily by sqa1RIh from the node, or set directly by sqa1RIi; positionSet marks which,
    /// so a real (0,0) position is not mistaken for an unset one.
    /// </summary>
    protected System.Drawing.PointF position;

    protected bool positionSet;

    /// <summary>
    /// A null value means "not read yet": GetText then loads it from the span node on first use.
    /// </summary>
    protected string text;

    /// <summary>
    /// Cache for GetFont; if CreateFont returns null, the font is rebuilt on every call.
    /// </summary>
    private ZenbeMex.Font font;

    internal Fqa(gla node) : this(node, (string)null)
    {
    }

    /// <summary>
    /// A null spanText leaves text null, so the first GetText call reads the node's own text
    /// instead. InitHyperlink runs after base(node), so GetSpanNode can already reach the node.
    /// </summary>
    internal Fqa(gla node, string spanText) : base(node)
    {
        text = NormalizeText(spanText);
        this.InitHyperlink();
    }

    internal string GetText()
    {
        if (text == null)
        {
            text = NormalizeText(this.GetSpanNode().e);
        }

        return text;
    }

    internal virtual bool IsSpecialSpan()
    {
        return false;
    }

    internal string GetHyperlinkAddress()
    {
        return hyperlinkAddress;
    }

    private void SetHyperlinkAddress(string value)
    {
        hyperlinkAddress = value;
    }

    internal string GetHyperlinkBookmark()
    {
        return hyperlinkBookmark;
    }

    private void SetHyperlinkBookmark(string value)
    {
        hyperlinkBookmark = value;
    }

    internal string GetHyperlinkScreenTip()
    {
        return this.hyperlinkScreenTip;
    }

    private void SetHyperlinkScreenTip(string value)
    {
        this.hyperlinkScreenTip = value;
    }

    internal Di GetFontAttributes()
    {
        return this.GetSpanNode().ac().ac();
    }

    internal int GetKind()
    {
        return this.GetSpanNode().c;
    }

    internal float GetWidth()
    {
        return Ag.Ua(this.GetSpanNode().i);
    }

    internal virtual System.Drawing.RectangleF GetBounds()
    {
        return Ag.Ya(this.GetSpanNode().Qoa1RIgc());
    }

    /// <summary>
    /// The box is assembled from the base class's sqa1RIj, K and sqa1RIl plus this span's height.
    /// GetBounds instead takes its rectangle straight from the node.
    /// </summary>
    internal System.Drawing.RectangleF GetBoxBounds()
    {
        return new System.Drawing.RectangleF(sqa1RIj(), this.K(), sqa1RIl(), this.GetHeight());
    }

    private float GetHeight()
    {
        return Ag.Ua(this.GetSpanNode().gla1RIK());
    }

    internal ZenbeMex.Font GetFont()
    {
        if (this.font == null)
        {
            this.font = this.CreateFont();
        }

        return this.font;
    }

    private ZenbeMex.Font CreateFont()
    {
        // The variant is chosen by a nested condition: when P() is false it is 2; when P() is true
        // but the va() check is false it is 0; when both are true it is 1 if J() holds and 2
        // otherwise.
        Ina.adg variant = this.GetSpanNode().P() ? ((Vka)this.GetSpanNode().gla1RIk().Vka1RIe()).m().va() ? this.GetSpanNode().gla1RIga().J() ? (Ina.adg)1 : (Ina.adg)2 : (Ina.adg)0 : (Ina.adg)2;
        // A non-null Wb() whose q() is false supplies n() to gc; every other case falls back to fc
        // with the same variant.
        if (this.GetSpanNode().Wb() != null && !this.GetSpanNode().Wb().q())
        {
            return this.GetSpanNode().ac().gc(this.GetSpanNode().Wb().n(), variant);
        }

        return this.GetSpanNode().ac().fc(variant);
    }

    internal bool IsStartPart()
    {
        return this.GetSpanNode().N();
    }

    internal bool IsEndPart()
    {
        return this.GetSpanNode().O();
    }

    internal bool IsPartiallyBeyondLimit()
    {
        // The span starts at or before the limit y() and ends past it. For example, hb()=100, i=50
        // and y()=120 give 100<=120 and 150>120, so the span is partial.
        return this.GetSpanNode().P() && this.GetSpanNode().hb() <= ((hla)this.GetSpanNode().gla1RIga()).y() && this.GetSpanNode().hb() + this.GetSpanNode().i > ((hla)this.GetSpanNode().gla1RIga()).y();
    }

    internal bool IsBeyondLimit()
    {
        // The span starts strictly after the limit. A span that starts exactly at the limit counts
        // as partial, not beyond.
        return this.GetSpanNode().P() && this.GetSpanNode().hb() > ((hla)this.GetSpanNode().gla1RIga()).y();
    }

    private bool IsTrailingSpan()
    {
        bool isLast = this.GetSpanNode().y() == this.GetSpanNode().gla1RIga().hla1RIn();
        // The span is trailing only when P() holds, va() is false and its y() equals the parent's
        // hla1RIn().
        return this.GetSpanNode().P() && !((Vka)this.GetSpanNode()).m().va() & isLast;
    }

    /// <summary>
    /// A span past the limit has zero width. A partial span keeps only the part before the limit;
    /// with hb()=100 and y()=120 that is 20 units, passed through Ag.Ua like GetWidth.
    /// </summary>
    internal float GetVisibleWidth()
    {
        if (this.IsBeyondLimit())
        {
            return 0f;
        }

        if (this.IsPartiallyBeyondLimit())
        {
            return Ag.Ua(((hla)this.GetSpanNode().gla1RIga()).y() - this.GetSpanNode().hb());
        }

        return this.GetWidth();
    }

    internal virtual bool ShouldUnderline()
    {
        // Underline is dropped for no underline style, trailing spans and spans past the limit,
        // whatever the style.
        if (this.GetSpanNode().ac().Sb() == ZenbeMex.Underline.None || this.IsTrailingSpan() || this.IsBeyondLimit())
        {
            return false;
        }

        if (this.GetSpanNode().ac().Sb() == ZenbeMex.Underline.Words)
        {
            // In Words mode, spans with any of these five kind codes are left without underline;
            // all other kinds are underlined.
            if (this.GetSpanNode().c == 10754 || this.GetSpanNode().c == 12803 || this.GetSpanNode().c == 9747 || this.GetSpanNode().c == 10770 || this.GetSpanNode().c == 10782)
            {
                return false;
            }
        }

        return true;
    }

    internal virtual bool ShouldStrike()
    {
        // Strike-through needs a non-zero yb() value, a non-zero width, a span that is not
        // trailing and a span that is not past the limit, tested in that order.
        if ((int)this.GetSpanNode().ac().yb() == 0)
        {
            return false;
        }

        if (this.GetWidth() == 0f)
        {
            return false;
        }

        if (this.IsTrailingSpan())
        {
            return false;
        }

        if (this.IsBeyondLimit())
        {
            return false;
        }

        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override System.Drawing.PointF sqa1RIh()
    {
        if (!positionSet)
        {
            // Computed from the node only once; after a call to sqa1RIi the node is no longer
            // consulted.
            position = Ag.Za(new System.Drawing.Point(this.GetSpanNode().hb(), this.GetSpanNode().n));
            positionSet = true;
        }

        return position;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void sqa1RIi(System.Drawing.PointF value)
    {
        position = value;
        positionSet = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override float sqa1RIl()
    {
        // With no node attached, the result is 0 instead of a call to the base getter; sqa1RIm
        // below does the same.
        if (base.b != null)
        {
            return base.sqa1RIl();
        }

        return 0f;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override float sqa1RIm()
    {
        if (base.b != null)
        {
            return base.sqa1RIm();
        }

        return 0f;
    }

    internal cu GetUserData()
    {
        return this.userData;
    }

    internal void SetUserData(cu value)
    {
        this.userData = value;
    }

    internal Qoa GetSpanNode()
    {
        // The "as" cast yields null when b is not a Qoa; most methods here dereference the result
        // directly, so they rely on b being a Qoa.
        return (object)base.b as Qoa;
    }

    internal double GetCharacterSpacing()
    {
        return Ag.Ua(this.GetSpanNode().Qoa1RIcb());
    }

    internal bool IsSpecialKind()
    {
        return this.GetSpanNode().Qoa1RItb() == (Ypa)5121;
    }

    internal bool IsFieldSpan()
    {
        return (object)this.GetSpanNode() is bpa;
    }

    internal bool IsFieldSeparator()
    {
        return this.IsFieldSpan() && this.GetSpanNode().Qoa1RIvb() == (Pna)2;
    }

    internal bool IsFieldEnd()
    {
        return this.IsFieldSpan() && this.GetSpanNode().Qoa1RIvb() == (Pna)3;
    }

    internal ZenbeMex.Fields.FieldType GetFieldType()
    {
        if (!this.IsFieldSpan())
        {
            // Returns -1 cast to FieldType as a "no field" result for spans that are not bpa
            // nodes.
            return (ZenbeMex.Fields.FieldType)(-1);
        }

        return ((bpa)(object)this.GetSpanNode()).G();
    }

    private static string NormalizeText(string value)
    {
        if (value == null)
        {
            return null;
        }

        value = value.Replace('\0', ' ');
        value = value.Replace('\u0007', ' ');
        return value.Replace('\u00A0', ' ');
    }

    internal int GetPosition()
    {
        return this.GetSpanNode().Oa();
    }

    internal bool RequiresCharacterLayout()
    {
        return this.GetSpanNode().ac().Va();
    }

    /// <summary>
    /// Since &amp;&amp; binds tighter than ||, RequiresCharacterLayout alone is enough. Otherwise
    /// the text needs more than one character plus either non-suppressed spacing or, when
    /// checkJustification is set, a justified wpa span. A one-character span therefore depends only
    /// on RequiresCharacterLayout.
    /// </summary>
    internal bool NeedsPerCharacterLayout(bool checkJustification)
    {
        bool justified = false;
        wpa wordSpan;
        if (checkJustification)
        {
            wordSpan = (object)this.GetSpanNode() as wpa;
            justified = wordSpan != null && wordSpan.f();
        }

        bool hasSpacing = !this.IsSpacingSuppressed() && this.GetSpanNode().Qoa1RIcb() != 0;
        return this.GetText().Length > 1 && hasSpacing | justified || this.RequiresCharacterLayout();
    }

    private bool IsSpacingSuppressed()
    {
        // Each link of the Vka1RId().Vka1RIk() chain is null-checked before xa() is read; any null
        // link means spacing is not suppressed.
        return this.GetSpanNode().s && this.GetSpanNode().Vka1RIe() != null && this.GetSpanNode().Vka1RId() != null && this.GetSpanNode().Vka1RId().Vka1RIk() != null && this.GetSpanNode().Vka1RId().Vka1RIk().xa();
    }

    internal virtual bool IsRenderable
    {
        get
        {
            return true;
        }
    }

    internal virtual bool IsMeasurable
    {
        get
        {
            return true;
        }
    }

    internal System.Collections.Generic.List<Fqa> GetSubSpans()
    {
        // A new Iqa is built on every call, so the list is recomputed each time and not cached.
        Iqa splitter = new Iqa(this);
        return splitter.b();
    }

    /// <summary>
    /// An enclosing hyperlink-like field takes priority; only when none is found is the span itself
    /// used, if it is an Mma. Each of the three values is copied only when VO.d accepts it.
    /// </summary>
    private void InitHyperlink()
    {
        this.SetHyperlinkAddress(null);
        this.SetHyperlinkBookmark(null);
        bpa field = FindHyperlinkField(this.GetSpanNode(), false);
        Mma fieldInfo, candidate;
        if (field == null)
        {
            candidate = (object)this.GetSpanNode() as Mma;
        }
        else
        {
            fieldInfo = field;
            candidate = fieldInfo;
        }

        Mma hyperlink = candidate;
        if (hyperlink == null)
        {
            return;
        }

        if (VO.d(hyperlink.b))
        {
            this.SetHyperlinkAddress(hyperlink.b);
        }

        if (VO.d(hyperlink.a))
        {
            this.SetHyperlinkBookmark(hyperlink.a);
        }

        if (VO.d(hyperlink.c))
        {
            this.SetHyperlinkScreenTip(hyperlink.c);
        }
    }

    /// <summary>
    /// If the nearest matching field is not a hyperlink, the search repeats from that field with
    /// nested set. For example, a span inside a REF inside a HYPERLINK resolves to the HYPERLINK;
    /// if no hyperlink is found, the REF itself is returned.
    /// </summary>
    private static bpa FindHyperlinkField(Qoa node, bool nested)
    {
        bpa field = node.hc(nested, new ZenbeMex.Fields.FieldType[]{ZenbeMex.Fields.FieldType.FieldHyperlink, ZenbeMex.Fields.FieldType.FieldRef, ZenbeMex.Fields.FieldType.FieldNoteRef, ZenbeMex.Fields.FieldType.FieldPageRef});
        if (field == null)
        {
            return null;
        }

        if (field.I().Type == ZenbeMex.Fields.FieldType.FieldHyperlink)
        {
            return field;
        }

        return FindHyperlinkField(field, true) ?? field;
    }
}

internal sealed class Ftb : wtb
{
    public Ftb()
    {
    }

    public override int GetHashCode()
    {
        // The parts are combined with XOR, and a null part is skipped, so it adds nothing to the
        // hash.
        int hash = fCb.l(this.p());
        Hzb first = this.M();
        if (first != null)
        {
            hash ^= first.GetHashCode();
        }

        bqb second = this.E();
        if (second != null)
        {
            hash ^= second.GetHashCode();
        }

        return hash;
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }

        Ftb other = obj as Ftb;
        if (other == null)
        {
            return false;
        }

        // The three parts are compared in order: p() through fCb.e, M() through the null-tolerant
        // object.Equals, and E() through wtb.S.
        return fCb.e(this.p(), other.p()) && object.Equals((object)this.M(), (object)other.M()) && wtb.S(this.E(), other.E());
    }
}
