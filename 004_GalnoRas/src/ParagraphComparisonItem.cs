/*
 * Wraps one slide paragraph as a comparison node, keeping its change type, bounds, style target,
 * style changes and child nodes in plain fields that paired overrides read and write. The
 * paragraph's portions become ChangeBuilder items twice: once into the inherited childNodes during
 * construction, and once into a separately cached list on the first PortionItems call. Title, Text
 * and GetKey all read or write the paragraph's own text.
 */
using Aspose.Slides;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Slides.Styles;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ParagraphComparisonItem : BlockStyleBase
{
    private readonly IParagraph paragraph;
    private List<StyleBase2> portionItems;
    private List<StyleChangeInfo> styleChanges;
    private RectangleF bounds;
    private ChartTitleStyle styleTarget;
    private ChangeType changeType;
    private List<ComparisonNode3> children;

    internal ParagraphComparisonItem(IParagraph paragraph)
    {
        this.styleChanges = new List<StyleChangeInfo>();
        this.paragraph = paragraph;
        this.changeType = ChangeType.None;
        // Starts as a paragraph style over the same paragraph; WriteStyleTarget can replace it.
        this.styleTarget = new ComparisonParagraphStyle(paragraph);
        this.children = new List<ComparisonNode3>();
        // Runs last, after paragraph is assigned, because it reads the paragraph's Portions.
        this.InitializePortions();
    }

    internal sealed override List<StyleChangeInfo> ReadStyleChanges()
    {
        return this.styleChanges;
    }

    /// <summary>
    /// This overload replaces the style change list; the ComparisonNode3 overload replaces the
    /// child nodes.
    /// </summary>
    internal sealed override void WriteChildren(List<StyleChangeInfo> value)
    {
        this.styleChanges = value;
    }

    internal sealed override RectangleF ReadBounds()
    {
        return this.bounds;
    }

    internal sealed override void WriteBounds(RectangleF value)
    {
        this.bounds = value;
    }

    internal sealed override ChartTitleStyle ReadStyleTarget()
    {
        return this.styleTarget;
    }

    internal sealed override void WriteStyleTarget(ChartTitleStyle value)
    {
        this.styleTarget = value;
    }

    public override string GetDisplayText()
    {
        return "Paragraph";
    }

    internal sealed override ChangeType ReadChangeType()
    {
        return this.changeType;
    }

    internal sealed override void WriteChangeType(ChangeType value)
    {
        this.changeType = value;
    }

    /// <summary>
    /// Gets the collection of child comparison nodes.
    /// </summary>
    internal sealed override List<ComparisonNode3> ReadChildren()
    {
        return this.children;
    }

    internal sealed override void WriteChildren(List<ComparisonNode3> value)
    {
        this.children = value;
    }

    internal override List<StyleBase2> PortionItems()
    {
        // Built once on the first call and cached; portions added to the paragraph later are not
        // reflected.
        if (this.portionItems == null)
        {
            this.portionItems = new List<StyleBase2>();
            foreach (IPortion portion in paragraph.Portions)
            {
                this.portionItems.Add(new ChangeBuilder(portion, paragraph.ParagraphFormat.DefaultPortionFormat));
            }
        }
        return this.portionItems;
    }

    internal override string Title()
    {
        return paragraph.Text;
    }

    /// <summary>
    /// Writes straight to the paragraph, which also changes Title and therefore GetKey.
    /// </summary>
    internal override void Text(string value)
    {
        paragraph.Text = value;
    }

    /// <summary>
    /// Adds through ReadChildren, so the node lands in whatever list WriteChildren last set.
    /// </summary>
    internal override void AttachChild(ComparisonNode3 node)
    {
        this.ReadChildren().Add(node);
    }

    /// <summary>
    /// Metoda służąca do wypełnienia kolekcji węzłów potomnych
    /// </summary>
    internal void InitializePortions()
    {
        foreach (IPortion portionItem in paragraph.Portions)
        {
            this.childNodes.Add(new ChangeBuilder(portionItem, paragraph.ParagraphFormat.DefaultPortionFormat));
        }
    }

    internal override object ReadSource()
    {
        return this.paragraph;
    }

    internal override string GetKey()
    {
        // Paragraphs with identical text yield the same key.
        return this.Title();
    }
}
