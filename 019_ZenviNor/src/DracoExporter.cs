/*
 * Exports Draco images by rendering them as solid-filled 3D models through the shared vector page
 * rendering. Any other image type is rejected with an ArgumentException, so callers must pair this
 * exporter with DracoImage inputs.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Draco;
using ZenviNor.ImageOptions;

internal sealed class DracoExporter : VectorImageExporter
{
[System.Runtime.CompilerServices.SpecialName]
public override Type GetImageType()
{return typeof(DracoImage);}
public override void Export(Image image, Stream stream, ImageOptionsBase options,
Rectangle rectangle)
{
DracoImage dracoImage = image as DracoImage;
if (dracoImage != null)
{
ModelRenderer3D renderer = new ModelRenderer3D(dracoImage, FillMode.Solid);
RenderPages(image, renderer, stream, options, rectangle);
return;
}
throw new ArgumentException("Image not draco image when its trying to decode");}
}
