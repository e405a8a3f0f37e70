/*
 * Exports an ObjImage by building an OBJ mesh context with winding fill and handing it to the
 * shared page-rendering routine, which writes to the stream. Any other image type is rejected with
 * an ArgumentException.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.FileFormats.Obj;
using ZenviNor.ImageOptions;

internal sealed class ObjImageExporter : VectorImageExporter
{
	[SpecialName]
	public override Type GetImageType()
	{
		return typeof(ObjImage);
	}

	public override void Export(Image image, Stream stream, ImageOptionsBase exportOptions, Rectangle bounds)
	{
		ObjImage objImage = image as ObjImage;
		if (objImage != null)
		{
			ObjMeshBuilder exportContext = new ObjMeshBuilder((ObjImage)image, FillMode.Winding);
			RenderPages(image, exportContext, stream, exportOptions, bounds);
			return;
		}
		// Inputs that are not an ObjImage, including null, end here.
		throw new ArgumentException(ResourceStrings2.GetString(-923314817));
	}
}
