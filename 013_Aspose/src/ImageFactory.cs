	/// <summary>
	/// Builds a JpegImage of the given width and height when the options are JpegEncodingOptions;
	/// for any other options, or null, it returns null.
	/// </summary>
	internal sealed class ImageFactory:GlyphRunFactoryBase{public ImageFactory():base()            {            }public RasterImage2 Create(DataSource source,ImageBase options,int width,int height){RasterImage2 image=null;JpegEncodingOptions jpegOptions=options as JpegEncodingOptions;if(jpegOptions!=null) {image=new JpegImage(jpegOptions,width,height);}return image;}}
