/*
 * Converts a whole document to HtmlOutput: a new writer visits the document through Accept, and
 * dqnb() then returns the result. Only paragraph handling differs from the base writer. Breaks
 * other than ParagraphBreak become BeginOnlyIfNotEmpty while dqnc() holds, unless the inherited
 * dqnb check on the paragraph already gives Nothing.
 */
using ZenbeMex;
using ZenbeMex.Saving;
internal sealed class HtmlParagraphWriter : HtmlWriterBase
{
    private HtmlParagraphWriter(HtmlSaveOptions saveOptions)
        : base(saveOptions)
    {
    }

    internal static HtmlOutput ConvertDocument(Document docToSave, HtmlSaveOptions saveOptions)
    {
        HtmlParagraphWriter writer = new HtmlParagraphWriter(saveOptions);
        docToSave.Accept(writer);
        return writer.dqnb();
    }

    protected override ParagraphAction GetParagraphAction(Paragraph paragraph, ParagraphKind breakType)
    {
        if (dqnb(paragraph, breakType))
            return ParagraphAction.Nothing;
        if (IsNonParagraphBreak(breakType))
            return ParagraphAction.BeginOnlyIfNotEmpty;
        return ParagraphAction.Nothing;
    }

    private bool IsNonParagraphBreak(ParagraphKind breakType)
    {
        if (!dqnc())
            return false;
        return breakType != ParagraphKind.ParagraphBreak;
    }
}
