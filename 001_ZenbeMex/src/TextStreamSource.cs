/*
 * Builds a stream source over an ImageRenderer2 that writes through an XmlDocumentWriter, using
 * the stream, the encoding and the settings' formatting. The same renderer goes to the base and to
 * a PageLayoutWriter, and the size cache is optional (null by default).
 */
using System.IO;
using System.Text;

internal sealed class TextStreamSource : StreamBase3
{
	public TextStreamSource(Stream stream, TextSaveSettings settings, ITextLayout layout, Encoding encoding)
		: this(stream, settings, layout, encoding, null)
	{
	}

	public TextStreamSource(Stream stream, TextSaveSettings settings, ITextLayout layout, Encoding encoding, ImageSizeCache sizeCache)
		: this(new ImageRenderer2(new XmlDocumentWriter(stream, encoding, settings.GetFormatting()), settings, layout, sizeCache))
	{
	}

	private TextStreamSource(ImageRenderer2 renderer)
		: base(renderer, new PageLayoutWriter(renderer))
	{
	}
}
