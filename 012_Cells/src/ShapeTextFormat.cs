/// <summary>
/// Holds a text frame's settings: plain or cell-linked text, per-position entries, alignments,
/// rotation and orientation flags, visibility, auto-fit and outline fields. When textLink is set,
/// each text read refreshes the text field from the link. Writing plain text drops both the link
/// and the entries. Setting linked text builds a new link from the old one. Most text writes clear
/// isDefault. CopyFrom duplicates text, link and entries along with formatting, CopyFormatFrom
/// copies formatting only, and IsEquivalent compares a subset of fields.
/// </summary>
internal class ShapeTextFormat : CellStyle2 {
    protected bool isNull;
    protected int rotation;
    /// <summary>
    /// True until text is written; SetDefault(true) also discards text, link and entries.
    /// </summary>
    protected bool isDefault = true;
    protected Alignment8 horizontalAlign = Alignment8.Center;
    protected Alignment8 verticalAlign = Alignment8.Center;
    internal bool isLocked;
    /// <summary>
    /// Stays true until a rotation is set explicitly. While it is true, GetOrientation ignores the
    /// rotation value.
    /// </summary>
    private bool isAutoRotate = true;
    /// <summary>
    /// LayoutCell items looked up by row and column. The list is null until GetOrAddEntry creates
    /// it, and several text operations reset it to null.
    /// </summary>
    protected System.Collections.ArrayList entries;
    internal string text;
    internal CellExpression textLink;
    private bool isVerticalText;
    private bool isRotatedText;
    internal TextDirection2 fill;
    internal bool hasOutline;
    internal string outlineText;
    internal string outlineSource;
    internal bool isOutlineVisible;
    internal bool isVisible = true;
    private bool isAutoFit;
    internal ShapeTextFormat(ChartItem a) : base(a) {
    }
    public virtual bool IsDefault() => isDefault;

    /// <summary>
    /// Passing false only clears the flag. Passing true also resets text, link and entries, but
    /// leaves isNull as it was.
    /// </summary>
    public virtual void SetDefault(bool a) {
        if (a) {
            entries = null;
            text = null;
            textLink = null;
        }
        isDefault = a;
    }
    internal void AssignDefault(bool a) => isDefault = a;
    public bool IsNull() => isNull;

    public void SetIsNull(bool a) => isNull = a;
    public Alignment8 GetHorizontalAlign() => horizontalAlign;

    /// <summary>
    /// Only the five horizontal values are stored; any other value is silently ignored.
    /// AssignHorizontalAlign bypasses this filter.
    /// </summary>
    public void SetHorizontalAlign(Alignment8 a) {
        switch (a) {
        case Alignment8.Left:
        case Alignment8.Right:
        case Alignment8.Distributed:
        case Alignment8.Center:
        case Alignment8.Justify:
            horizontalAlign = a;
            break;
        }
    }
    internal void AssignHorizontalAlign(Alignment8 a) => horizontalAlign = a;
    public Alignment8 GetVerticalAlign() => verticalAlign;

    /// <summary>
    /// Only the five vertical values are stored; Left, Right and others are silently ignored.
    /// </summary>
    public void SetVerticalAlign(Alignment8 a) {
        switch (a) {
        case Alignment8.Top:
        case Alignment8.Bottom:
        case Alignment8.Distributed:
        case Alignment8.Center:
        case Alignment8.Justify:
            verticalAlign = a;
            break;
        }
    }
    internal void AssignVerticalAlign(Alignment8 a) => verticalAlign = a;
    public int GetRotation() => rotation;

    /// <summary>
    /// The accepted range is -90 to 90, plus the value 255. For example, 45 is stored and 120
    /// throws. Any accepted value turns off auto-rotate.
    /// </summary>
    public void SetRotation(int a) {
        if (a >= -90 && a <= 90 || a == 255) {
            rotation = a;
            isAutoRotate = false;
        } else {
            throw new System.ArgumentException(StringPool.Lookup(-187722443));
        }
    }
    /// <summary>
    /// Same effect as SetRotation without the range check, so values such as 270 can be stored.
    /// </summary>
    internal void AssignRotation(int a) {
        rotation = a;
        isAutoRotate = false;
    }
    public bool IsAutoRotate() => isAutoRotate;

    internal System.Collections.ArrayList GetEntries() => entries;

    internal void SetEntries(System.Collections.ArrayList a) => entries = a;
    internal void ClearEntries() => entries = null;
    /// <summary>
    /// Searches linearly for row a and column b and returns the first match. Otherwise it appends a
    /// new LayoutCell, so repeated calls with the same pair return the same object. kft() is
    /// dereferenced here when a new cell is created.
    /// </summary>
    public LayoutCell GetOrAddEntry(int a, int b) {
        if (entries == null) entries = new System.Collections.ArrayList();
        for (int e = 0; e < entries.Count; e++) {
            LayoutCell g = (LayoutCell) entries[e];
            if (g.GetColumn() != b) continue;
            if (g.GetRow() != a) continue;
            return g;
        }
        var r = new LayoutCell(a, b, kft().bwqe(), this);
        entries.Add(r);
        return r;
    }

    public virtual string GetText() => ResolveText();

    public virtual void SetText(string a) => ApplyText(a);
    
    /// <summary>
    /// With a link present, each read overwrites the cached text with the link's first text, so
    /// this getter changes state.
    /// </summary>
    internal virtual string ResolveText() {
        if (textLink != null) {
            text = textLink.GetFirstText();
        }
        return text;
    }
    /// <summary>
    /// A null value sets isNull; a null or empty value also clears ked. Any plain write ends the
    /// link and drops the entries.
    /// </summary>
    internal virtual void ApplyText(string a) {
        if (a == null) {
            isNull = true;
        } else {
            isNull = false;
        }
        isDefault = false;
        text = a;
        if (string.IsNullOrEmpty(a)) {
            ked = null;
        }
        textLink = null;
        entries = null;
    }
    internal string GetRawText() => text;

    internal void AssignRawText(string a) => text = a;
    /// <summary>
    /// Unlike ApplyText, keeps the link and entries and never resets isNull to false.
    /// </summary>
    internal void AssignText(string a) {
        text = a;
        isDefault = false;
        if (a == null) {
            isNull = true;
        }
    }
    public virtual string GetLinkedText()
    {
        if (textLink != null)
        {
            return textLink.GetDisplayText();
        }
        return null;
    }
    /// <summary>
    /// The previous link is passed into the new CellExpression, and text is filled immediately from
    /// it. Null removes both the link and the cached text but leaves isNull untouched.
    /// </summary>
    public virtual void SetLinkedText(string a) {
        if (a == null) {
            textLink = null;
            text = null;
        } else {
            ChartItem b = kft();
            textLink = new CellExpression(b, a, textLink);
            text = textLink.GetFirstText();
        }
        isDefault = false;
    }
    internal byte[] GetLinkedBytes()
    {
        if (textLink != null)
        {
            return textLink.formulaBytes;
        }
        return null;
    }
    internal bool IsVerticalText() => isVerticalText;

    internal void SetVerticalText(bool a) => isVerticalText = a;
    internal bool IsRotatedText() => isRotatedText;

    internal void SetRotatedText(bool a) => isRotatedText = a;
    [System.Obsolete("Use ChartTextFrame.ReadingOrder property instead.")]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	[ExtraMarker]
    public TextDirection2 ReadingOrder
    {
        get => fill;
        set => fill = value;
    }
    public TextDirection2 GetFill() => fill;

    public void SetFill(TextDirection2 a) => fill = a;
    /// <summary>
    /// Checks in order: the vertical flag, the rotated flag, then an explicit rotation of -90/270
    /// or 90. If auto-rotate is on, or the angle is anything else, the result is None. Example:
    /// rotation 45 with auto-rotate off gives None.
    /// </summary>
    public virtual Orientation GetOrientation() {
        if (isVerticalText) return Orientation.TopToBottom;
        if (isRotatedText) return Orientation.BottomToTop;
        if (!IsAutoRotate()) {
            switch (rotation) {
            case -90:
            case 270:
                return Orientation.DownwardOrientation;
            case 90:
                return Orientation.UpwardOrientation;
            }
        }
        return Orientation.None;
    }

    /// <summary>
    /// The two angle values turn off auto-rotate, so GetOrientation then reads the stored ±90. The
    /// other three reset rotation to 0 but leave isAutoRotate as it is. Unlisted values change
    /// nothing.
    /// </summary>
    public virtual void SetOrientation(Orientation a) {
        switch (a) {
        case Orientation.TopToBottom:
            isVerticalText = true;
            isRotatedText = false;
            rotation = 0;
            break;
        case Orientation.BottomToTop:
            isVerticalText = false;
            isRotatedText = true;
            rotation = 0;
            break;
        case Orientation.None:
            isVerticalText = false;
            isRotatedText = false;
            rotation = 0;
            break;
        case Orientation.DownwardOrientation:
            isVerticalText = false;
            isRotatedText = false;
            isAutoRotate = false;
            rotation = -90;
            break;
        case Orientation.UpwardOrientation:
            isVerticalText = false;
            isRotatedText = false;
            isAutoRotate = false;
            rotation = 90;
            break;
        }
    }
    public virtual bool IsVisible() => isVisible;

    public virtual void SetVisible(bool a) => isVisible = a;
    public bool IsAutoFitEnabled() => isAutoFit;

    public void SetAutoFit(bool a) => isAutoFit = a;
    /// <summary>
    /// kfm copies base state first. The link is cloned only when the source has one and kft() and
    /// kft().bwqf() are present; otherwise textLink keeps its current value, while text is still
    /// copied. Entries are rebuilt as new LayoutCells owned by this instance, with formatting
    /// copied by tij. If the source has no entries, the existing ones are kept.
    /// </summary>
    internal void CopyFrom(ShapeTextFormat a, CopyContext b) {
        kfm(a, b);
        rotation = a.rotation;
        isAutoRotate = a.isAutoRotate;
        horizontalAlign = a.horizontalAlign;
        verticalAlign = a.verticalAlign;
        isVerticalText = a.isVerticalText;
        isRotatedText = a.isRotatedText;
        fill = a.fill;
        isDefault = a.isDefault;
        isNull = a.isNull;
        isVisible = a.isVisible;
        isAutoFit = a.isAutoFit;
        hasOutline = a.hasOutline;
        outlineText = a.outlineText;
        outlineSource = a.outlineSource;
        isOutlineVisible = a.isOutlineVisible;
        if (a.textLink != null) {
            if (kft() != null && kft().bwqf() != null) {
                textLink = new CellExpression(kft());
                textLink.CopyFrom(a.textLink, kft().bwqf().orp(), b, kft().bwqk());
            }
        }
        text = a.text;
        if (a.GetEntries() != null && a.GetEntries().Count > 0) {
            entries = new System.Collections.ArrayList();
            for (int e = 0; e < a.entries.Count; e++) {
                LayoutCell g = (LayoutCell) a.entries[e];
                LayoutCell r = new LayoutCell(g.GetRow(), g.GetColumn(), kft().bwqe(), this);
                r.GetFormatter().tij(g.GetFormatter(), null);
                entries.Add(r);
            }
        }
    }
    /// <summary>
    /// Formatting-only counterpart that goes through kfo. It leaves text, link, isDefault,
    /// isAutoRotate and the outline fields untouched, but still rebuilds entries when the source
    /// has any.
    /// </summary>
    internal void CopyFormatFrom(ShapeTextFormat a, CopyContext b) {
        kfo(a, b);
        rotation = a.rotation;
        horizontalAlign = a.horizontalAlign;
        verticalAlign = a.verticalAlign;
        isVerticalText = a.isVerticalText;
        isRotatedText = a.isRotatedText;
        fill = a.fill;
        isNull = a.isNull;
        isVisible = a.isVisible;
        if (a.GetEntries() != null) {
            if (a.GetEntries().Count > 0) {
                entries = new System.Collections.ArrayList();
                for (int e = 0; e < a.entries.Count; e++) {
                    LayoutCell g = (LayoutCell) a.entries[e];
                    LayoutCell r = new LayoutCell(g.GetRow(), g.GetColumn(), kft().bwqe(), this);
                    r.GetFormatter().tij(g.GetFormatter(), null);
                    entries.Add(r);
                }
            }
        }
        isAutoFit = a.isAutoFit;
    }
    /// <summary>
    /// Strings are compared by value with ==. The vertical and rotated flags, isAutoRotate,
    /// visibility, outline fields and entries are not compared, so frames that differ only in those
    /// count as equivalent. Base state is checked last through kfm(a).
    /// </summary>
    internal bool IsEquivalent(ShapeTextFormat a) {
        if (rotation != a.rotation) return false;
        if (horizontalAlign != a.horizontalAlign) return false;
        if (verticalAlign != a.verticalAlign) return false;
        if (fill != a.fill) return false;
        if (text != a.text) return false;
        if (isDefault != a.isDefault) return false;
        if (isNull != a.isNull) return false;
        if (isAutoFit != a.isAutoFit) return false;
        if (!kfm(a)) return false;
        return true;
    }
}
