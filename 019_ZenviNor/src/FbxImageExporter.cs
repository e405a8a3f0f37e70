/*
 * Exports an FbxImage by wrapping it in a PenOptionsApplier with solid fill and passing it to
 * RenderPages; any other image type raises ArgumentException.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.FileFormats.Fbx;
using ZenviNor.ImageOptions;

internal sealed class FbxImageExporter : VectorImageExporter
{
	[SpecialName]
	public override Type GetImageType()
	{
		return typeof(FbxImage);
	}

	public override void Export(Image docBitmap, Stream stream, ImageOptionsBase imageOptions, Rectangle source)
	{
		if (docBitmap is FbxImage image)
		{
			var applier = new PenOptionsApplier(image, FillMode.Solid);
			RenderPages(docBitmap, applier, stream, imageOptions, source);
		}
		else
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923314817));
		}
	}
}
