/// <summary>
/// Builds Aspose.Slides portions from a document node tree. Each writer wraps one node and collects
/// its CSS declarations once at construction. Write either adds a text run as a portion or creates
/// child writers for an element's children, in document order. Text under nested elements is
/// formatted by ApplyInheritedFormat from the outermost ancestor writer inward, so inner settings
/// overwrite outer ones. Text with no parent writer uses its own styles.
/// </summary>
internal sealed class ParagraphWriter : FillFormatContainer
{
    private readonly Aspose.Slides.IParagraph paragraph;

    public ParagraphWriter(FillFormatContainer parent, DocumentNode2 node, Aspose.Slides.IParagraph paragraph) : base(parent, node)
    {
        this.paragraph = paragraph;
        // Collected once per node and reused for every text run below it.
        this.cachedContent = CollectStyles((FillFormatContainer)this);
    }

    private ParagraphWriter GetParentWriter()
    {
        return this.GetParent() as ParagraphWriter;
    }

    private static ExportContext2 CollectStyles(FillFormatContainer container)
    {
        // Declarations are added in this order: layoutBackground, then each class in list order,
        // then the inline style.
        ExportContext2 instance = new ExportContext2();
        StyleEntry entry;
        StyleSheet styleSheet = container.GetSlide();
        // A writer without an element gets an empty style context.
        if (container.GetElement() == null)
            return instance;
        if (instance.IsFlagged())
        {
            ClassName className = new ClassName("layoutBackground");
            // A class with no stylesheet entry returns null and is skipped.
            entry = styleSheet[className.ToString(), false];
            if (entry != null)
                instance.AddItem(entry.GetDeclarations());
        }
        if (container.GetNode() == null)
            return instance;
        if (container.GetElement().GetContext().GetClassList().GetNames() != null)
        {
            foreach (string name in container.GetElement().GetContext().GetClassList().GetNames())
            {
                ClassName className = new ClassName(name);
                entry = styleSheet[className.ToString(), false];
                if (entry != null)
                    instance.AddItem(entry.GetDeclarations());
            }
        }
        InlineStyle inlineStyle = (InlineStyle)container.GetElement().GetContext().GetAttribute("style");
        if (inlineStyle != null)
            instance.AddItem(inlineStyle.Declarations());
        return instance;
    }

    internal static void ProcessChildren(FillFormatContainer container, DocumentNode2 node, Aspose.Slides.IParagraph paragraph)
    {
        // Null children are skipped. Each child writer gets this container as its parent and the
        // same paragraph, and it writes immediately, so portions come out depth-first.
        foreach (TreeNode2<DocumentNode2> current in node.TreeNode.GetChildren())
        {
            if (current != null)
            {
                DocumentNode2 childNode = current.GetData();
                ParagraphWriter writer = new ParagraphWriter(container, childNode, paragraph);
                writer.Write();
            }
        }
    }

    internal static bool WriteText(ParagraphWriter writer, Aspose.Slides.IParagraph paragraph, TextRun textRun)
    {
        // Returning false lets Write fall through to the element path.
        if (textRun == null)
            return false;
        Aspose.Slides.IPortion portion;
        // A top-level run takes its own styles. Otherwise the parent chain formats the portion.
        if (writer.GetParentWriter() == null)
        {
            portion = (Aspose.Slides.IPortion)new Aspose.Slides.Portion();
            ParagraphWriter.ApplyStyle(portion, writer.cachedContent.Inspector, false);
        }
        else
        {
            portion = writer.GetParentWriter().ApplyInheritedFormat((Aspose.Slides.IPortion)new Aspose.Slides.Portion());
        }
        bool flag1 = false;
        string text = textRun.GetText();
        // The scan stops at the first visible character. For example, " \n" is dropped but still
        // returns true, while " a" is added. Empty text skips the loop, so an empty portion is
        // added.
        for (int index = 0; index < text.Length; ++index)
        {
            char ch = text[index];
            flag1 = char.IsControl(ch) || char.IsWhiteSpace(ch);
            if (!flag1)
                break;
        }
        if (flag1)
            return true;
        portion.Text += textRun.GetText();
        paragraph.Portions.Add(portion);
        return true;
    }

    internal static bool WriteElement(FillFormatContainer container, Aspose.Slides.IParagraph paragraph, ElementNode4 element)
    {
        // Nodes that are neither text runs nor elements add nothing.
        if (element == null)
            return false;
        ParagraphWriter.ProcessChildren(container, (DocumentNode2)element, paragraph);
        return true;
    }

    private static void ApplyStyle(Aspose.Slides.IPortion portion, CssStyleInspector style, bool isScript)
    {
        if (portion == null)
            return;
        // The family name is compared to Wingdings after trimming and ignoring case. A match sets
        // the symbol font, and anything else sets the Latin font.
        if (style.GetFontFamily().GetName().Trim().ToLower().Equals("Wingdings".ToLower()))
        {
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).SymbolFont = (Aspose.Slides.IFontData)new Aspose.Slides.FontData(style.GetFontFamily().GetName());
        }
        else
        {
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).LatinFont = (Aspose.Slides.IFontData)new Aspose.Slides.FontData(style.GetFontFamily().GetName());
        }
        if (style.HasLetterSpacing())
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).Spacing = style.GetLetterSpacing();
        // Escapement is always written, even when it is 0, so it overrides an ancestor's value.
        float escapement = style.GetEscapement();
        ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).Escapement = escapement;
        if (style.HasFontSize())
        {
            // Font size goes to FontHeight only for unshifted, non-script text. Otherwise it goes
            // to KerningMinimalSize, leaving FontHeight untouched.
            if ((double)escapement == 0.0 && !isScript)
                ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).FontHeight = style.GetFontSize();
            else
                ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).KerningMinimalSize = style.GetFontSize();
        }
        if (style.HasTextTransform())
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).TextCapType = style.GetTextCapType();
        if (style.IsBold())
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).FontBold = Aspose.Slides.NullableBool.True;
        if (style.IsItalic())
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).FontItalic = Aspose.Slides.NullableBool.True;
        if (style.IsStrikethrough())
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).StrikethroughType = Aspose.Slides.TextStrikethroughType.Single;
        if (style.IsUnderline())
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).FontUnderline = Aspose.Slides.TextUnderlineType.Single;
        // A solid fill is applied only when the style has a color and that color is not empty.
        if (!style.HasColor())
            return;
        CssColorValue2 color = style.GetColorValue();
        if (color.IsEmpty())
            return;
        ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).FillFormat.FillType = Aspose.Slides.FillType.Solid;
        Aspose.Slides.IColorFormat solidFillColor = ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).FillFormat.SolidFillColor;
        color = style.GetColorValue();
        solidFillColor.Color = color.GetColor().GetValue();
    }

    public void Write()
    {
        DocumentNode2 node = this.GetNode();
        if (ParagraphWriter.WriteText(this, this.paragraph, node as TextRun))
            return;
        ParagraphWriter.WriteElement((FillFormatContainer)this, this.paragraph, node as ElementNode4);
    }

    internal Aspose.Slides.IPortion ApplyInheritedFormat(Aspose.Slides.IPortion portion)
    {
        ParagraphWriter ancestor = this.GetParent() as ParagraphWriter;
        if (ancestor != null)
        {
            ancestor.ApplyInheritedFormat(portion);
        }
        // An anchor adds a click hyperlink to its href.
        AnchorElement2 anchor = this.GetNode() as AnchorElement2;
        if (anchor != null)
            ((Aspose.Slides.IHyperlinkContainer)portion.PortionFormat).HyperlinkClick = (Aspose.Slides.IHyperlink)new Aspose.Slides.Hyperlink(anchor.Href());
        // Sub and sup pass isScript as true, so ApplyStyle never sets their FontHeight.
        ParagraphWriter.ApplyStyle(portion, this.cachedContent.Inspector, this.GetNode() is SubscriptElement2 || this.GetNode() is SupElement);
        // These fixed values overwrite whatever escapement ApplyStyle wrote: −25 for subscript and
        // 30 for superscript.
        if (this.GetNode() is SubscriptElement2)
        {
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).KerningMinimalSize = this.cachedContent.Inspector.GetFontSize();
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).Escapement = -25f;
        }
        if (this.GetNode() is SupElement)
        {
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).KerningMinimalSize = this.cachedContent.Inspector.GetFontSize();
            ((Aspose.Slides.IBasePortionFormat)portion.PortionFormat).Escapement = 30f;
        }
        return portion;
    }
}
