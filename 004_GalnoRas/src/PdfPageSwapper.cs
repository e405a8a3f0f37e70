/*
 * Opens a PDF from a stream, exchanges two pages by inserting copies and deleting the originals,
 * then returns the saved result.
 */
using System;
using System.IO;
using DraneZo;

/// <summary>
/// Swaps two pages of a PDF document.
/// </summary>
internal sealed class PdfPageSwapper : PageEditorBase, IStreamTransform2
{
    public Stream SwapFirstAndLastSlide(Stream input, PageSize2 options)
    {
        var loadOptions = new PdfLoadOptions2(options.GetPayload(), options.GetName());
        using (var loader = new PdfLoader2(input, loadOptions, true))
        {
            int first = Math.Min(options.GetWidth(), options.GetHeight());
            Page firstPage = loader.resource.Pages[first];
            int last = Math.Max(options.GetWidth(), options.GetHeight());
            Page lastPage = loader.resource.Pages[last];
            // Inserting at the higher index first keeps the lower index valid. With first 2 and
            // last 5 the pages become p0 p1 p5 p2 p3 p4 p2 p5. Delete(3) then removes the old p2
            // and Delete(6) the old p5.
            loader.resource.Pages.Insert(last, firstPage);
            loader.resource.Pages.Insert(first, lastPage);
            loader.resource.Pages.Delete(first + 1);
            loader.resource.Pages.Delete(last + 1);
            PageEditorBase.Save(loader.resource);
            return PageEditorBase.Save(loader.resource, options.GetPayload());
        }
    }
}
