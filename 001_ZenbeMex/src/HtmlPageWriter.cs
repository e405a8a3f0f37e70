/*
 * Link tagger for NumberedLabel items that creates each label with the requested width.
 */
using ZenbeMex.Saving;

internal sealed class HtmlPageWriter : LinkTagger<NumberedLabel>
{
    internal HtmlPageWriter(HtmlSaveOptions saveOptions)
        : base(saveOptions)
    {
    }

    protected override NumberedLabel CreateItem(int width)
    {
        return new NumberedLabel(width);
    }
}
