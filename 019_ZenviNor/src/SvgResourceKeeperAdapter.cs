/*
 * Forwards codec calls to an SVG resource callback. SetOptions copies stream-container fields into
 * FontStoringArgs, lets the callback change them, and writes them back. Decode and Encode pass
 * image or SVG bytes to the callback and return its string.
 */
using ZenviNor.ImageOptions.SvgOptionsParameters;

internal sealed class SvgResourceKeeperAdapter : IStringCodec
{
    private ISvgResourceKeeperCallback callback;
	internal SvgResourceKeeperAdapter(ISvgResourceKeeperCallback callback) { this.callback = callback; }
	public void SetOptions(StreamContainer2 args)
	{
		FontStoringArgs fontStoringArgs = new FontStoringArgs { DestFontStream = args.GetAuxiliaryStream(), DisposeStream = args.IsCompressed(), FontFileUri = args.GetSourcePath(), FontStoreType = (FontStoreType)args.GetExtraInfo(), };
		fontStoringArgs.SetSourceFontFileName(args.GetFileName());
		fontStoringArgs.SetSourceFontStream(args.GetContentStream());
		callback.OnFontResourceReady(fontStoringArgs);
		// Only the destination stream, dispose flag, URI and store type are written back; the
		// callback's changes to the file name and source stream are not.
		args.SetAuxiliaryStream(fontStoringArgs.DestFontStream);
		args.SetCompressed(fontStoringArgs.DisposeStream);
		args.SetSourcePath(fontStoringArgs.FontFileUri);
		args.SetExtraInfo((ExtraInfo)fontStoringArgs.FontStoreType);
	}
	public string Decode(byte[] imageData, ContextBase2 imageType, string suggestedFileName, ref bool useEmbeddedImage)
	{
		// imageType must be an SvgImageType, or the cast throws.
		SvgImageType svgImageType = (SvgImageType)imageType;
		return callback.OnImageResourceReady(imageData, svgImageType, suggestedFileName, ref useEmbeddedImage);
	}
	public string Encode(byte[] svgData, string suggestedFileName) { return callback.OnSvgDocumentReady(svgData, suggestedFileName); }
}
