/*
 * Handles GLB images: CanDecode accepts only GlbImage instances, and Convert casts the image to
 * GlbImage for an ImageBounds3 at the given index.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class GlbFormatHandler : ImageHandlerBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public new List<FileFormat> GetSupportedFormats()
	{
		return new List<FileFormat>
		{
			FileFormat.GLB
		};
	}

	public new bool CanDecode(Image image)
	{
		return image is ZenviNor.FileFormats.GLB.GlbImage;
	}

	public new IRangeSet Convert(Image image, int index)
	{
		return new ImageBounds3((ZenviNor.FileFormats.GLB.GlbImage)image, index);
	}
}
