/*
 * Handles PostScript images: CanDecode accepts only PostScriptImage instances, and Convert casts
 * the image to PostScriptImage for a PostScriptPageBounds at the given index.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class PostScriptFormatHandler2 : ImageHandlerBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public new List<FileFormat> GetSupportedFormats()
	{
		return new List<FileFormat>
		{
			FileFormat.PostScript
		};
	}

	public new bool CanDecode(Image image)
	{
		return image is ZenviNor.FileFormats.PostScript.PostScriptImage;
	}

	public new IRangeSet Convert(Image image, int index)
	{
		return new PostScriptPageBounds((ZenviNor.FileFormats.PostScript.PostScriptImage)image, index);
	}
}
