/*
 * Turns a text node into a slide paragraph. At construction it gathers the style declarations that
 * apply to the node into a cached context. Each WriteParagraph call appends one paragraph to the
 * referenced text frame and formats it from that context, the bullet and the depth. It then fills
 * the paragraph from the node's children, and child lists recurse through TextFrameWrapper one
 * level deeper into the same frame.
 */
using Aspose.Slides;

/// <summary>
/// Builds slide paragraphs from the text of a node and adds them to a text frame.
/// </summary>
internal sealed class ParagraphBuilder : FillFormatContainer
{
    //referenced textframe
    private readonly ITextFrame textFrame;

    /// <summary>
    /// Constructor.
    /// </summary>
    public ParagraphBuilder(FillFormatContainer parent, DocumentNode2 node, ITextFrame frame) : base(parent, node)
    {
        textFrame = frame;
        // Built after textFrame is set, from this builder's own element and slide.
        cachedContent = BuildContext(this);
    }

    /// <returns>
    /// Returns the node as a text element.
    /// </returns>
    private TextBodyElement GetTextElement()
    {
        return GetNode() as TextBodyElement;
    }

    private static ExportContext2 BuildContext(FillFormatContainer container)
    {
        var path = new ExportContext2();

        // With no element there is nothing to resolve, so an empty context is returned.
        if (container.GetElement() == null)
        {
            return path;
        }

        StyleSheet xmlProvider = container.GetSlide();

        InlineStyle style;

        //the layout background
        if (path.IsFlagged())
        {
            ClassName bodyStylePath = new ClassName("layoutBackground");
            var entry = xmlProvider[bodyStylePath.ToString(), false];

            if (entry != null)
                path.AddItem(entry.GetStyle());
        }

        //the layout's classes
        var layout = container.GetElement().GetContext().GetLayout();
        // Class declarations are added after the layout background and before the inline style, so
        // the inline style always comes last.
        string[] classNames = layout.GetClassNames();

        // A null list of class names adds nothing, and names without a matching style sheet entry
        // are skipped.
        if (classNames != null)
            foreach (string className in classNames)
            {
                ClassName classPath = new ClassName(className);
                var entry = xmlProvider[classPath.ToString(), false];

                if (entry != null)
                    path.AddItem(entry.GetStyle());
            }

        //the element's inline style
        style = (InlineStyle)container.GetElement().GetContext().GetAttribute("style");
        if (style != null)
            path.AddItem(style.Declarations());

        return path;
    }

    /// <summary>
    /// Adds a paragraph with the given bullet format and depth to the text frame.
    /// </summary>
    public void WriteParagraph(TextFrameWrapper.BulletFormat bullet, short depth)
    {
        // create a new paragraph from the sd paragraph attributes
        IParagraph paragraph;

        AlignmentResolver meta = cachedContent.Alignment;

        // The new paragraph is added to the frame before it is formatted, so it follows any
        // paragraphs already there.
        paragraph = new Paragraph();
        //the text block itself
        textFrame.Paragraphs.Add(paragraph);

        paragraph.ParagraphFormat.Alignment = meta.ResolveTextAlignment();
        paragraph.ParagraphFormat.Indent = meta.GetIndent();
        paragraph.ParagraphFormat.MarginLeft = meta.GetMarginLeft();
        paragraph.ParagraphFormat.MarginRight = meta.GetMarginRight();
        paragraph.ParagraphFormat.SpaceBefore = meta.GetSpaceBefore();
        paragraph.ParagraphFormat.SpaceAfter = meta.GetSpaceAfter();
        paragraph.ParagraphFormat.SpaceWithin = meta.GetSpaceWithin();

        // r-t-l - rtl
        IEquatableCssValue dirAttr = GetTextElement().GetContext().GetAttribute("dir");
        if (dirAttr != null)
        {
            // Only a value parsed as RightToLeft sets the flag; an unparsable or other direction
            // leaves RightToLeft at its default.
            System.Nullable<TextDirection2> direction = TextDirection2.Parse(dirAttr.GetText());
            if (direction != null && direction.Equals(TextDirection2.RightToLeft))
            {
                paragraph.ParagraphFormat.RightToLeft = NullableBool.True;
            }
        }

        // A missing font height is stored as NaN rather than as a number.
        paragraph.ParagraphFormat.DefaultPortionFormat.FontHeight = meta.GetFontHeight() ?? float.NaN;
        paragraph.ParagraphFormat.Depth = depth;

        //bullets
        paragraph.ParagraphFormat.Bullet.Type = bullet.GetBulletType();

        // Numbered bullets take a numbering style and a font, and Big_chars bullets take a
        // character and a font. Any other kind gets only the bullet type.
        if (bullet.GetKind() == TextFrameWrapper.BulletKind.Numbered)
        {
            paragraph.ParagraphFormat.Bullet.NumberedBulletStyle = bullet.GetNumberedStyle();
            paragraph.ParagraphFormat.Bullet.Font = new FontData(bullet.GetFont().GetFontName());
        }

        if (bullet.GetKind() == TextFrameWrapper.BulletKind.Big_chars)
        {
            paragraph.ParagraphFormat.Bullet.Char = bullet.GetFont().GetCharacter();
            paragraph.ParagraphFormat.Bullet.Font = new FontData(bullet.GetFont().GetFontName());
        }

        // Existing portions are cleared so that only the node's children fill the paragraph.
        paragraph.Portions.Clear();

        // Children are walked through next-sibling links until none remains.
        for (DocumentNode2 text = GetTextElement().FirstChildElement(); text != null; text = text.Node.GetNextSibling() != null ? text.Node.GetNextSibling().GetData() : null)
        {
            // A nested list writes its own paragraphs into the same frame at depth + 1, so for
            // depth 0 they get depth 1. Other children keep adding portions to this paragraph,
            // even after a nested list.
            if (text is ListElement)
            {
                // process nested text
                var nestedRenderer = new TextFrameWrapper(GetParent(), text, textFrame);

                nestedRenderer.Render((short)(depth + 1));
            }
            else
            {
                new ParagraphWriter(this, text, paragraph).Write();
            }
        }
    }
}
