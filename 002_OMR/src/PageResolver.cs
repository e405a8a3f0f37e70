/*
 * Finds the template page for an image-based page request. Resolve first checks that the template
 * has pages and that the request is a PageResources. It then converts the request's raster to a
 * bitmap and reads a page number by barcode, trying the request's own bitmap before the converted
 * one. Finally it checks that the number lies within the template's pages and returns that page.
 */
using Aspose.OMR.Exceptions;
using System;
using System.Drawing;

internal sealed class PageResolver : PageSourceBase
{
    private TemplateDocument template;
	private Aspose.OMR.Buffers.PoolFactory poolFactory;
	private bool reverseResultBitmap;

    internal PageResolver(TemplateDocument template, Aspose.OMR.Buffers.PoolFactory factory, bool reverseResultBitmap)
    {
        this.template = template;
        this.poolFactory = factory;
        this.reverseResultBitmap = reverseResultBitmap;
    }

    public Aspose.OMR.OMRFile.OmrPage Resolve(PageRequest request)
    {
        if (this.template == null || this.template.Pages == null || this.template.Pages.Count == 0)
        {
            throw new InvalidConfigurationException("ScanTemplate is not initialized.");
        }
        if (!(request is PageResources resources))
		{
			throw new InvalidConfigurationException("Request has to be image based request");
		}
		ImageLoader loader = new ImageLoader(this.poolFactory, this.reverseResultBitmap);
		// The converted bitmap is disposed when Resolve returns or throws.
		using (Bitmap bitmap = loader.ToBitmap(resources.rasterC))
		{
			int index;
			// The second read runs only when the first fails, and an exception follows only when
			// both fail.
			if (!BarcodeScanner.TryReadPageNumber(resources.bitmap, out index) && !BarcodeScanner.TryReadPageNumber(bitmap, out index))
			{
                throw new Exception("Unspecified page index number. This method requires that either Page Index number or PageNumber in a request is specified.");
			}
			if (index < 0)
			{
				throw new Exception("Page index number can not be below zero");
			}
			// Valid indexes run from 0 to Pages.Count - 1, so with three pages an index of 3 is
			// rejected.
			if (index > this.template.Pages.Count - 1)
			{
				throw new Exception("Page index should be less or equal to OMR template pages count");
			}
            return this.template.Pages[index];
        }
	}
}
