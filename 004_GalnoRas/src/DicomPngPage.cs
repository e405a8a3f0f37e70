/*
 * Serves one held image as a PNG page. Both overrides ignore pageNumber: bjxc() supplies the image
 * saved to the output with default PngOptions, and atkz() supplies the page info.
 */
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo.ImageOptions;
using FileType = GalnoRas.Viewer.FileType;

internal sealed class DicomPngPage : ImageHtmlTemplate
{
	private readonly ImageHolder image;

	private ImageHolder GetImage()
	{
		return this.image;
	}

	[SpecialName]
	protected override FileType GetFileType()
	{
		return FileType.PNG;
	}

	protected override void WritePageResource(int pageNumber, Stream output)
	{
		this.GetImage().bjxc().Save(output, new PngOptions());
	}

	protected override PageInfo2 GetPageResourceKind(int pageNumber)
	{
		return this.GetImage().atkz();
	}
}
