using System;
internal sealed class GlyphRunFactory : GlyphRunFactoryBase {
public GlyphRunFactory() {
}
/// <summary>
/// Builds a BmpImage from an ImageFrame's bits per sample, components and pixel format, after
/// checking the inputs. If construction throws, the data source is disposed and the exception
/// rethrown.
/// </summary>
public RasterImage2 CreateGlyphRun(DataSource source,ImageBase image,int width,int height) {
ImageFrame frame=image as ImageFrame;
if(frame==null){
throw new ArgumentOutOfRangeException("format","F_32BPP_RGBA is supported only.");
}
if(height<0){
throw new FontException("offset < 0");
}
// Frames of 8 or fewer bits per sample must supply components.
if(frame.BitsPerSample()<=8&&frame.BuildComponents()==null){
throw new ArgumentException("index is null","format");
}
try{
return new BmpImage(width,height,(ushort)frame.BitsPerSample(),frame.BuildComponents(),frame.GetPixelFormat(),frame.BuildComponents().d(),frame.BuildComponents().v());
}catch{
source.Dispose();
throw;
}
}
}
