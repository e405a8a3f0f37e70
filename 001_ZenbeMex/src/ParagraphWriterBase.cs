/*
 * Base for paragraph writers: Apply asks the subclass whether a paragraph matches the given format
 * data and either continues it through ApplyMatched or calls EndParagraph before ApplyUnmatched.
 */
using ZenbeMex;

internal abstract class ParagraphWriterBase
{
    internal abstract void BeginParagraph(Paragraph p);

    internal abstract void EndParagraph();

    protected abstract void ApplyMatched(Paragraph p, ParagraphFormatData2 z, BorderPosition w, bool d1);

    protected abstract void ApplyUnmatched(Paragraph p, ParagraphFormatData2 z, BorderPosition w, bool d3);

    protected abstract bool IsMatch(Paragraph p, ParagraphFormatData2 z);

    protected ParagraphWriterBase()
    {
    }

    internal void Apply(Paragraph p, ParagraphFormatData2 z, BorderPosition w, bool d2)
    {
        // The non-short-circuit & runs IsMatch even when d2 is false; both must be true for the
        // matched path.
        if (IsMatch(p, z) & d2)
        {
            ApplyMatched(p, z, w, d2);
        }
        else
        {
            EndParagraph();
            ApplyUnmatched(p, z, w, d2);
            return;
        }
    }
}
