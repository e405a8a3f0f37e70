/*
 * For a changed element that is a metadata list, gives each entry the list's change type and turns
 * it into a text fragment inside its own paragraph, positioned relative to the element. Each
 * paragraph goes to the shared state's text builder, and afterwards bounds built from the
 * element's geometry become the document.
 */
using System.Collections.Generic;
using DraneZo.Text;

/// <summary>
/// Places the text of changed elements as paragraphs on a PDF page.
/// </summary>
internal sealed class PdfTextLayout
{
    private readonly ComparisonState state;
    private ShapeStyleBase document;

    internal PdfTextLayout(ComparisonState state)
    {
        this.state = state;
    }

    public ShapeStyleBase Document() => document;

    public void Document(ShapeStyleBase value)
    {
        document = value;
    }

    internal void LayoutParagraphs(ChangeElement element, double pageHeight)
    {
        var styleChanges = new Dictionary<int, StyleChangeBase>();
        // For example, element Y 900 and pageHeight 800 give offset 100, so an item at Y 850 with
        // paragraph height 12 lands at 850 - 100 - 12 = 738.
        double offset = element.Bounds().LineColor().Y() - pageHeight;
        IMetadataList list = element as IMetadataList;

        if (list != null && list.GetChangeType() != ChangeType.None)
        {
            foreach (IRecordSet item in list.Entries())
            {
                ((ChangeElement)item).SetChangeType(list.GetChangeType());
                state.GetSourceDocument().CreateTextFragment(item);
                TextFragment fragment = state.GetSourceDocument().CreateTextFragment(item, styleChanges);
                // A fresh dictionary keeps style changes from one fragment out of the next.
                styleChanges = new Dictionary<int, StyleChangeBase>();

                TextParagraph paragraph = new TextParagraph();
                paragraph.AppendLine(fragment);
                paragraph.Position = new Position(
                    item.Bounds().Radius(),
                    item.Bounds().LineColor().Y() - offset - paragraph.TextRectangle.Height);
                paragraph.HorizontalAlignment = ((IParagraphFormat2)item.GetFormatting()).HorizontalAlignment;
                state.GetTextBuilder().AppendParagraph(paragraph);
            }
        }

        Document(state.GetTracker().CreateBounds(
            element.Bounds().Radius(),
            pageHeight - element.Bounds().Thickness(),
            element.Bounds().Opacity(),
            element.Bounds().Thickness()));
    }
}
