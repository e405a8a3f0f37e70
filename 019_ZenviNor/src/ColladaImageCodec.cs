/*
 * Exports a Collada image by wrapping it in a geometry builder set to the winding fill mode and
 * passing that builder to RenderPages with the stream, options and bounds. Any other image type is
 * rejected with an ArgumentException. Save contexts come from ExportMapper for the given options.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Collada;
using ZenviNor.ImageOptions;
internal sealed class ColladaImageCodec : VectorImageExporter
{
	[System.Runtime.CompilerServices.SpecialName]
	public override System.Type GetImageType()
	{
		return typeof(ZenviNor.FileFormats.Collada.ColladaImage);
	}

	public override void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.Rectangle bounds)
	{
		if (image is ZenviNor.FileFormats.Collada.ColladaImage)
		{
			ZenviNor.FileFormats.Collada.ColladaImage colladaImage = (ZenviNor.FileFormats.Collada.ColladaImage)image;
			ColladaGeometryBuilder builder = new ColladaGeometryBuilder(colladaImage, FillMode.Winding);
			this.RenderPages(colladaImage, builder, stream, options, bounds);
			return;
		}
		throw new System.ArgumentException(ResourceStrings2.GetString(-923314817));
	}

	internal override ImageBase CreateSaveContext(ZenviNor.ImageOptions.ImageOptionsBase options)
	{
		return ExportMapper.ConverterFor(options);
	}
}
