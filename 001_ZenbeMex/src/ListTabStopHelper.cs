/*
 * Builds a tab stop for a list paragraph, returning null when it is not a list item or k3().n3()
 * is false. The position is the first-line start plus the larger of Ru.a3(H()) and, when a() is
 * nonzero, the label end from GetLabelEnd; with H() and a() both zero it falls back to LeftIndent.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal static class ListTabStopHelper
{
    internal static TabStop GetListTabStop(Paragraph paragraph)
    {
        if (!paragraph.IsListItem)
            return null;
        ListLevel level = paragraph.k3();
        if (!level.n3())
            return null;
        double indentStart = paragraph.ParagraphFormat.LeftIndent + paragraph.ParagraphFormat.FirstLineIndent;
        double labelEnd = 0.0;
        double tabPosition;
        if (level.H() != 0 || level.a() != 0)
        {
            if (level.a() != 0)
                labelEnd = ListTabStopHelper.GetLabelEnd(paragraph);
            tabPosition = indentStart + System.Math.Max(Ru.a3(level.H()), labelEnd);
        }
        else
            tabPosition = paragraph.ParagraphFormat.LeftIndent;
        // The LeftIndent fallback gets Tab only when FirstLineIndent is negative.
        ListTrailingCharacter trailing = tabPosition > indentStart ? ListTrailingCharacter.Tab : ListTrailingCharacter.Nothing;
        return TabStop.d(tabPosition, trailing);
    }

    private static double GetLabelEnd(Paragraph paragraph)
    {
        ListLabel label = paragraph.ListLabel;
        ListLevel level = paragraph.k3();
        double labelWidth = paragraph.Document.vakp4t7mrajd5nwq2uqljxjc9uatfalciFI3().ZeiFd(label.Font.Name, (float) label.Font.Size, XFs.Regular).Y3(label.X());
        return Ru.a3(level.a()) + labelWidth;
    }
}
