/*
 * Converts a Document by passing a new converter to document.Accept and returning B() once
 * traversal ends. Per paragraph, the override picks one of three QCE values. Only simple
 * paragraphs can get iFc or GFc, and every other paragraph gets DFc.
 */
using ZenbeMex.Saving;
using ZenbeMex;

namespace ZenbeMex.Services.Ooxml;

/// <summary>
/// Implements DOM to HTML5 converter.
/// </summary>
internal sealed class Html5Converter : aCE
{
    private Html5Converter(HtmlSaveOptions saveOptions) : base(saveOptions)
    {
    }

    /// <summary>
    /// A new converter is built for each call. B() is read only after Accept has returned.
    /// </summary>
    internal static zCE Convert(Document document, HtmlSaveOptions saveOptions)
    {
        Html5Converter converter = new Html5Converter(saveOptions);
        document.Accept(converter);
        return converter.B();
    }

    /// <summary>
    /// t is checked before CanJoinWithNext, so iFc wins when both would hold.
    /// </summary>
    protected override QCE aCEiFc(Paragraph d, nCe v)
    {
        if (Html5Converter.IsSimpleParagraph(d))
        {
            if (this.t(d, v))
            {
                return QCE.iFc;
            }

            if (this.CanJoinWithNext(d, v))
            {
                return QCE.GFc;
            }
        }

        return QCE.DFc;
    }

    private static bool IsSimpleParagraph(Paragraph paragraph)
    {
        if (paragraph.IsDeleteRevision)
        {
            return false;
        }

        // A value of 1 through 6 makes the paragraph not simple. For example, 3 returns false,
        // while 0 or 7 passes on to the next check.
        if (paragraph.l().u() >= 1 && paragraph.l().u() <= 6)
        {
            return false;
        }

        if (paragraph.ParagraphFormat.Shading.T() || paragraph.ParagraphFormat.Borders.n())
        {
            return false;
        }

        return true;
    }

    private bool CanJoinWithNext(Paragraph paragraph, nCe position)
    {
        if (!this.n())
        {
            return false;
        }

        // Joining is allowed only at positions DbL and ObL.
        if (position != nCe.DbL && position != nCe.ObL)
        {
            return false;
        }

        if (paragraph.IsInCell && paragraph.u() && paragraph.IsEndOfCell)
        {
            return false;
        }

        return true;
    }
}
