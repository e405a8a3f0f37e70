/*
 * Loads GIF images for watermarking. SetSource detects the stream's format, sets the file type to
 * GIF or Unknown, and clears the loaded flag. LoadContent2 resolves the load options and rewinds
 * the source. It then builds a strategy registry that routes text and image watermarks on image
 * frames to their renderers, and wraps all of it in GifImageContent.
 */
using GalnoRas.Watermark.Contents.Image ;
using GalnoRas.Watermark.Exceptions ;
using GalnoRas.Watermark.Options ;
using GalnoRas.Watermark.Options.Image ;

sealed class GifContentFactory:WatermarkLoader<GifImageContent>
{
public override IContentLoader Clone()
{
return new GifContentFactory();
}

protected override GifImageContent LoadContent2(LoadOptions a0,GalnoRas.Watermark.WatermarkerSettings a1)
{
var v=ResolveLoadOptions (a0,a1);
// Rewinds so the content reads from the stream's start, whatever was read earlier.
this.GetCurrentSource().SeekToStart();
var c=new WatermarkStrategyRegistry<ContentSource2>(new XmpWatermarkWriter()).RegisterDefaultStrategy<GalnoRas.Watermark.Watermarks.TextWatermark,GalnoRas.Watermark.Contents.Image.ImageFrame>(default(ContentSource2),new TextWatermarkRenderer3(),true).RegisterDefaultStrategy<GalnoRas.Watermark.Watermarks.ImageWatermark,GalnoRas.Watermark.Contents.Image.ImageFrame>(default(ContentSource2),new ImageWatermarkHandler2(),true);
return new GifImageContent(GetCurrentSource(),c,v,a1);
}

public override void SetSource(StreamSlice a0)
{
base.SetSource(a0);
var v=SelneNo.Image.GetFileFormat(this.GetCurrentSource().GetBaseStream());
this.SetFileType(v==SelneNo.FileFormat.Gif?GalnoRas.Watermark.Common.FileType.GIF:GalnoRas.Watermark.Common.FileType.Unknown);
this.SetLoaded(false);
}

protected GifImageLoadOptions ResolveLoadOptions(LoadOptions a0,GalnoRas.Watermark.WatermarkerSettings a1)
{
// These are exact type checks, so plain LoadOptions and ImageLoadOptions both get fresh GIF
// defaults. A subclass other than GifImageLoadOptions falls through to the error below.
if(a0.GetType()==typeof(LoadOptions))
{
return new GifImageLoadOptions();
}
if(a0.GetType()==typeof(ImageLoadOptions))
{
return new GifImageLoadOptions();
}
if(a0 is GifImageLoadOptions)
{
return (GifImageLoadOptions)a0;
}
// The error is logged with the offending type name before it is thrown.
var v=new UnknownLoadOptionsTypeException();
a1.LogError(v,"{0} is invalid as LoadOptions for GifImageContent.",new object[]{a0.GetType().Name});
throw v;
}

}
