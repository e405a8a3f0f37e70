/*
 * Limits tree rendering to CDR pages. The begin and end hooks do nothing, so only the base
 * recursion produces output.
 */
using SelneNo.FileFormats.Cdr.Objects;

/// <summary>Handles CDR_TYPE_PAGE type data.</summary>
internal sealed class CdrPageFilter : CdrTreeRenderer
{
    public CdrPageFilter()
    {
    }

    /// <inheritdoc />
    internal override void RenderRecursive(CdrRasterizer sreader, CdrObject @object, liy options)
    {
        // Rendering continues only for a CdrPage. It also requires options to be null or
        // options.cxzw() to equal the page Id. Any other object returns here, so nothing beneath
        // it is rendered.
        if (!(@object is CdrPage page)
            || options != null && options.cxzw() != page.Id)
        {
            return;
        }

        base.RenderRecursive(sreader, @object, options);
    }

    /// <inheritdoc />
    internal override void BeginObject(CdrRasterizer sreader, CdrObject @object)
    {
    }

    /// <inheritdoc />
    internal override void EndObject(CdrRasterizer sreader, CdrObject @object)
    {
    }
}
