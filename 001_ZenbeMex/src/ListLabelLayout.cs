/*
 * Works out where a list item's label and the text after it sit. MeasureWithView gets list data
 * from ListHelper for the paragraph's list id and level. It takes the label width from a picture
 * bullet scaled to the font size, or else from measuring the string biwh returns. It then places
 * the label end by alignment and moves the text start past a space, to a tab stop, or leaves it at
 * the label end. The results are fixed in a new instance, and only trailingGap can change
 * afterwards, through SetTrailingGap.
 */
using System;
using System.Drawing;

/// <summary>
/// Represents the information on position of a list item.
/// </summary>
internal sealed class ListLabelLayout
{
    private double indentWidth;
    private double hanging;
    private double tabPosition;
    private double trailingGap;
    private double labelWidth;
    /// <summary>
    /// Kept so that MeasureText can measure later strings in this paragraph's list label font.
    /// </summary>
    private readonly ZenbeMex.Paragraph paragraph;
    private bool hasLabel;

    private ListLabelLayout(ZenbeMex.Paragraph paragraph)
    {
        this.paragraph = paragraph;
    }

    internal double MeasureText(string text)
    {
        return MeasureString(paragraph, text);
    }

    internal double IndentWidth()
    {
        return indentWidth;
    }

    internal double Hanging()
    {
        return hanging;
    }

    internal double TabPosition()
    {
        return tabPosition;
    }

    internal double LabelWidth()
    {
        return labelWidth;
    }

    internal bool HasLabel()
    {
        return hasLabel;
    }

    internal double TrailingGap()
    {
        return trailingGap;
    }

    internal void SetTrailingGap(double gap)
    {
        trailingGap = gap;
    }

    /// <summary>
    /// Uses the Final revisions view.
    /// </summary>
    internal static ListLabelLayout Measure(ZenbeMex.Paragraph paragraph)
    {
        return MeasureWithView(paragraph, ZenbeMex.RevisionsView.Final);
    }

    internal static ListLabelLayout MeasureWithView(ZenbeMex.Paragraph paragraph, ZenbeMex.RevisionsView view)
    {
        ListHelper helper = ListHelper.bivy(paragraph, paragraph.fheo(ParagraphPropertyId.ListId), paragraph.fheo(ParagraphPropertyId.ListLevel), view);
        double offset = helper.biwd();
        double indent = helper.biwe();
        double pictureWidth = GetPictureBulletWidth(helper);
        // When efpr is true for the picture width, the width comes from measuring biwh's string,
        // and hasLabel below ends up false.
        double width = MathUtil.efpr(pictureWidth) ? MeasureString(paragraph, helper.biwh()) : pictureWidth;
        // alignOffset is how far the label end lies past indent + offset: a left-aligned label
        // runs its full width, a centred one half its width, and a right-aligned one none. For
        // indent 36, offset 0 and width 18, the label ends are 54, 45 and 36, and hanging =
        // labelEnd - width gives 36, 27 and 18.
        double alignOffset = helper.biwa().Alignment switch
        {
            ZenbeMex.Lists.ListLevelAlignment.Left => width,
            ZenbeMex.Lists.ListLevelAlignment.Center => width / 2.0,
            ZenbeMex.Lists.ListLevelAlignment.Right => 0.0,
            _ => throw new ArgumentOutOfRangeException(),
        };
        double labelEnd = indent + offset + alignOffset;
        double textPosition;
        switch (helper.biwj())
        {
            case ZenbeMex.Lists.ListTrailingCharacter.Nothing:
                textPosition = labelEnd;
                break;
            case ZenbeMex.Lists.ListTrailingCharacter.Space:
                textPosition = labelEnd + MeasureString(paragraph, StringTable2.Lookup(-2076895500));
                break;
            case ZenbeMex.Lists.ListTrailingCharacter.Tab:
                // Picks the first tab stop, in the order coeh returns them, that lies at or beyond
                // labelEnd. With no such stop the text starts at indent, so trailingGap becomes
                // indent minus labelEnd.
                TabStopInfo[] tabStops = TabStopQuery.coeh(paragraph, true, view);
                textPosition = indent;
                foreach (TabStopInfo tabStop in tabStops)
                {
                    if (tabStop.GetPosition() >= labelEnd)
                    {
                        textPosition = tabStop.GetPosition();
                        break;
                    }
                }
                break;
            default:
                textPosition = labelEnd;
                break;
        }
        // trailingGap is the room between the label end and the text start; hanging is where the
        // label begins.
        return new ListLabelLayout(paragraph)
        {
            indentWidth = indent,
            tabPosition = textPosition,
            hanging = (labelEnd - width),
            trailingGap = (textPosition - labelEnd),
            labelWidth = width,
            hasLabel = !MathUtil.efpr(pictureWidth),
        };
    }

    private static double MeasureString(ZenbeMex.Paragraph paragraph, string text)
    {
        ZenbeMex.Font font = paragraph.ListLabel.Font;
        // A non-positive font size falls back to 10, so the measurement never uses a size of zero
        // or less.
        double size = font.Size > 0.0 ? font.Size : 10.0;
        return paragraph.Document.fclc().ahau(font.Name, (float)size, font.ffpw()).cfvq(text);
    }

    /// <summary>
    /// Scales the picture to the font height and keeps its aspect ratio: a 20 by 10 picture at font
    /// size 12 gives a scale of 1.2 and a width of 24. With no picture or a non-positive font size,
    /// the result is 0.0.
    /// </summary>
    private static double GetPictureBulletWidth(ListHelper helper)
    {
        ZenbeMex.Drawing.Shape picture = helper.biwk();
        double fontSize = helper.bivy().Size;
        double result;
        if ((picture != null) && (fontSize > 0.0))
        {
            float height = (float)fontSize;
            SizeF pictureSize = picture.SizeInPoints;
            float scale = height / pictureSize.Height;
            result = pictureSize.Width * scale;
        }
        else
        {
            result = 0.0;
        }
        return result;
    }
}
