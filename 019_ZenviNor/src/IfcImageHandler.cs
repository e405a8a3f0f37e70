/*
 * Handles IFC images for the IFC2X3 and IFC4 formats: it accepts only IfcImage instances and wraps
 * one, with an index, in an ImageBounds4.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcImageHandler : ImageHandlerBase
{
	public List<FileFormat> GetSupportedFormats()
	{
		return new List<FileFormat>() { FileFormat.IFC2X3, FileFormat.IFC4 };
	}

	public bool CanDecode(Image image)
	{
		return image is IfcImage;
	}

	public IRangeSet Convert(Image image, int index)
	{
		return new ImageBounds4((IfcImage)image, index);
	}
}
