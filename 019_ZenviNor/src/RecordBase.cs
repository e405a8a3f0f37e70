/// <summary>
/// Base class for form field records that are written as annotations of a page.
/// </summary>
internal abstract class RecordBase : ContextualItem
{
    /// <summary>
    /// Built once in the constructor and written by Write as a named hex string; GetDescription
    /// returns it.
    /// </summary>
    private readonly string label;
    /// <summary>
    /// Supplies the page index and the page height that Write uses.
    /// </summary>
    protected readonly ContentPageWriter context;
    /// <summary>
    /// Bits that collect across calls to Write and are never cleared here. The entry is written
    /// only when a bit is set.
    /// </summary>
    private int flags;

    protected abstract FormFieldKind GetDataKind();

    [Portable(true)]
    protected abstract void WriteContent(OffsetTableWriter p0);

    [Portable(true)]
    protected abstract void WriteTrailer(OffsetTableWriter p0);

    /// <summary>
    /// These initializers are overwritten in the constructor, where the readonly fields are
    /// assigned once from the shape.
    /// </summary>
    private readonly Offset2D position = Offset2D.Zero;
    private readonly bool isVisible = true;
    private FloatRect frame = FloatRect.Empty;

    protected RecordBase(ContentPageWriter a, ShapeElement b) : base(a.GetContext())
    {
        this.label = string.Format(ResourceStrings2.GetString(-923324538), (object)b.GetLabel3(), (object)this.GetTypeIndex());
        this.position = b.GetBounds().ToPointF();
        this.isVisible = b.IsVisible();
        // Can be replaced through SetFrameStyle before Write reads it.
        this.frame = b.BuildShape();
        this.context = a;
    }

    /// <summary>
    /// Writes the record with its entries, its content and its trailer.
    /// </summary>
    public override void Write(OffsetTableWriter a)
    {
        // The cipher is set first, before WriteRecord and before any entry is written.
        a.SetCipher(this.ResolveAccessor());
        a.WriteRecord(this);
        a.WriteOpenMarker();
        a.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922785128));
        a.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922784541));
        a.WriteEntry(ResourceStrings2.GetString(-922785166), this.context.FormatIndex());
        a.WriteEntry(ResourceStrings2.GetString(-922784523), PdfNameLookup.GetFieldTypeName(this.GetDataKind()));
        a.WriteEntry(ResourceStrings2.GetString(-922785173), 4);
        // The y value is flipped against the page height; width and height stay the same. For
        // example, with a page height of 842 and a frame Y of 100, the written Y is 742.
        FloatRect rect = new FloatRect(this.frame.GetX(), this.context.GetHeight() - this.frame.GetY(), this.frame.GetWidth(), this.frame.GetHeight());
        a.WriteEntry(ResourceStrings2.GetString(-922785132), rect);
        // With the base GetDisabledFlag, a hidden shape adds 1, so the flags entry below appears;
        // a visible shape adds 0, and the entry is left out unless an override sets other bits.
        this.flags |= this.GetDisabledFlag();
        if (this.HasFlags())
            a.WriteEntry(ResourceStrings2.GetString(-922784517), this.flags);
        a.WriteNamedHexString(ResourceStrings2.GetString(-922784575), this.label);
        // The order is fixed: the common entries and the label come first, then the subclass
        // content inside the markers, then the footer, and the subclass trailer only after the
        // footer.
        this.WriteContent(a);
        a.WriteCloseMarker();
        a.WriteFooter();
        this.WriteTrailer(a);
    }

    /// <summary>
    /// Virtual, so subclasses can supply other bits. The base version returns 1 for a hidden shape
    /// and 0 for a visible one.
    /// </summary>
    protected virtual int GetDisabledFlag()
    {
        if (this.isVisible)
            return 0;
        return 1;
    }

    /// <summary>
    /// Combines the formatted color, the label of the font that the current FeatureFlags2 maps the
    /// TextFont2 to, and the formatted font size.
    /// </summary>
    protected string FormatLabel(TextFont2 a, ArgbColor3 b)
    {
        TextStyleBase c = FeatureFlags2.GetCurrent().GetFont(a);
        return string.Format(ResourceStrings2.GetString(-922784568), (object)PdfWriter.FormatColor(b), (object)c.GetLabel(), (object)PdfWriter.FormatFloat(a.GetSize()));
    }

    /// <summary>
    /// Writes two rectangles. The second is moved in by 1 at left and top, and its right and bottom
    /// values are reduced by 2. For example, (0, 0, 100, 20) gives an inner rectangle of (1, 1, 98,
    /// 18).
    /// </summary>
    protected static void WriteFrame(PdfWriter a, FloatRect b)
    {
        a.WriteRaw(ResourceStrings2.GetString(-922784594));
        a.WriteRaw(b.GetLeft());
        a.WriteNewLine();
        a.WriteRaw(b.GetTop());
        a.WriteNewLine();
        a.WriteRaw(b.GetRight());
        a.WriteNewLine();
        a.WriteRaw(b.GetBottom());
        a.WriteRaw(ResourceStrings2.GetString(-922784589));
        a.WriteRaw(ResourceStrings2.GetString(-922784634));
        a.WriteRaw(b.GetLeft() + 1f);
        a.WriteNewLine();
        a.WriteRaw(b.GetTop() + 1f);
        a.WriteNewLine();
        a.WriteRaw(b.GetRight() - 2f);
        a.WriteNewLine();
        a.WriteRaw(b.GetBottom() - 2f);
        a.WriteRaw(ResourceStrings2.GetString(-922784589));
    }

    protected static void WriteBeginBlock(PdfWriter a)
    {
        a.WriteRaw(ResourceStrings2.GetString(-922784629));
    }

    protected static void WriteEndBlock(PdfWriter a)
    {
        a.WriteRaw(ResourceStrings2.GetString(-922784662));
    }

    protected static void WriteUnit(PdfWriter a, ArgbColor3 b)
    {
        a.WriteRaw(PdfWriter.FormatColor(b));
        a.WriteRaw(ResourceStrings2.GetString(-922784703));
    }

    /// <summary>
    /// Writes the mapped font label and size, then returns the mapped font so the caller can pass
    /// it to WriteLink.
    /// </summary>
    protected TextStyleBase WriteDescriptor(PdfWriter a, TextFont2 b)
    {
        a.WriteRaw(ResourceStrings2.GetString(-923309299));
        TextStyleBase c = FeatureFlags2.GetCurrent().GetFont(b);
        a.WriteRaw(c.GetLabel());
        a.WriteNewLine();
        a.WriteRaw(b.GetSize());
        a.WriteRaw(ResourceStrings2.GetString(-922784682));
        return c;
    }

    protected static void WriteScale(PdfWriter a, float b)
    {
        a.WriteRaw(ResourceStrings2.GetString(-922784677));
        a.WriteRaw(b);
        a.WriteRaw(ResourceStrings2.GetString(-922784726));
    }

    protected static void WriteOffset(PdfWriter a, float b, float c)
    {
        a.WriteNewLine();
        a.WriteRaw(b);
        a.WriteNewLine();
        a.WriteRaw(c);
        a.WriteRaw(ResourceStrings2.GetString(-922784705));
    }

    /// <summary>
    /// A CharacterTableWriter encodes the text itself. Any other font is cast to
    /// CompressedTextWriter, which throws InvalidCastException if the font is neither type.
    /// </summary>
    protected static void WriteLink(PdfWriter a, string b, TextStyleBase c)
    {
        CharacterTableWriter tableWriter = c as CharacterTableWriter;
        if (tableWriter != null)
        {
            WriteLink(a, b, tableWriter);
            return;
        }
        WriteLink(a, b, (CompressedTextWriter)c);
    }

    protected static void WriteLink(PdfWriter a, string b, CharacterTableWriter c)
    {
        a.WriteRaw(ResourceStrings2.GetString(-923333573));
        c.TryEncodeText(b, a);
        a.WriteRaw(ResourceStrings2.GetString(-922784764));
    }

    /// <summary>
    /// Registers the text with the font writer before writing it raw between the same delimiters
    /// that the other overload uses.
    /// </summary>
    protected static void WriteLink(PdfWriter a, string b, CompressedTextWriter c)
    {
        a.WriteRaw(ResourceStrings2.GetString(-923333573));
        c.RegisterText(b);
        a.WriteRaw(b);
        a.WriteRaw(ResourceStrings2.GetString(-922784764));
    }

    private bool HasFlags()
    {
        return this.flags != 0;
    }

    internal Offset2D GetBounds()
    {
        return this.position;
    }

    internal string GetDescription()
    {
        return this.label;
    }

    internal FloatRect GetFrameStyle()
    {
        return this.frame;
    }

    /// <summary>
    /// Replaces the rectangle that Write converts to page coordinates.
    /// </summary>
    internal void SetFrameStyle(FloatRect a)
    {
        this.frame = a;
    }

    internal ContentPageWriter GetContext2()
    {
        return this.context;
    }
}
