/// <summary>
/// Maps CSS text-align to a slide text alignment by scanning the context's declaration blocks from
/// last to first, so the latest block that declares text-align decides. Right, left, center and
/// justify map directly; a block holding any other value is skipped and the scan goes on to earlier
/// blocks.
/// </summary>
internal sealed class AlignmentResolver
{
    readonly ExportContext2 factory;
    internal AlignmentResolver(ExportContext2 factory)
    {
        this.factory = factory;
    }
    internal Aspose.Slides.TextAlignment ResolveTextAlignment()
    {
        for (int i = this.factory.GetItemCount() - 1; i >= 0; i--)
        {
            CssDeclarationBlock style = this.factory.GetItems()[i];
            if (style.Contains("text-align"))
            {
                TextAlign value = (TextAlign)style["text-align"];
                if (value.Equals(TextAlign.Right))
                {
                    return Aspose.Slides.TextAlignment.Right;
                }
                else if (value.Equals(TextAlign.Left))
                {
                    return Aspose.Slides.TextAlignment.Left;
                }
                else if (value.Equals(TextAlign.Center))
                {
                    return Aspose.Slides.TextAlignment.Center;
                }
                else if (value.Equals(TextAlign.Justify))
                {
                    return Aspose.Slides.TextAlignment.Justify;
                }
            }
        }
        // Left is the fallback when no block holds a recognized value, including when there are no
        // blocks at all.
        return Aspose.Slides.TextAlignment.Left;
    }
}
