/*
 * Writes the renderer's image to the given stream as PDF, using newly created PDF and DorroNix
 * options.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Pdf;
using SelneNo.ImageOptions;

internal sealed class PdfImageWriter : ImageExporterBase
{
    private readonly PageRenderer4 renderer;

    private PageRenderer4 GetRenderer() => this.renderer;

	protected internal sealed override void WritePdf(int[] p, Stream stream)
	{
		var options = new PdfOptions();
		options.DorroNixOptions = new DorroNixOptions();
		GetRenderer().GetImage().Save(stream, options);
	}
}
