/*
 * Supplies page content and orientation for the viewer from the DicomImageHandler it holds.
 */
using System;
using System.IO;
using SelneNo.ImageOptions;

internal sealed class DicomPageInfoProvider : HtmlViewerBase2
{
	private readonly DicomImageHandler handler;

	private DicomImageHandler GetHandler()
	{
		return this.handler;
	}

	protected override string GetPageContent(int pageNumber)
	{
		MemoryStream memoryStream = new MemoryStream();
		string result;
		try
		{
			// The page number is ignored: the whole payload is encoded as PNG in memory and
			// returned as a data URI, and the finally block disposes the stream.
			this.GetHandler().Payload().Save(memoryStream, new PngOptions());
			result = ImageUtils.ToDataUri(memoryStream, StringTable.Lookup(678471301));
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	protected override PageOrientation GetPageState(int pageNumber)
	{
		// Every page reports the orientation of the whole payload.
		return this.GetHandler().GetOrientation();
	}
}
