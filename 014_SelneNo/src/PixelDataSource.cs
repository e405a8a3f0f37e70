/*
 * Abstract source of pixel bytes that keeps a palette and a pixel format behind public accessors.
 * Subclasses supply TryReadBytes and may override Initialize, whose default does nothing.
 */
using SelneNo;

internal abstract class PixelDataSource
{
	protected PropertyDictionary properties;

	private PdfLexer palette;

	private PixelDataFormat pixelFormat;

	public abstract bool TryReadBytes(out byte[] data);

	protected PixelDataSource()
	{
	}

	public PdfLexer GetPalette()
	{
		return palette;
	}

	public void SetPalette(PdfLexer value)
	{
		palette = value;
	}

	public PixelDataFormat GetPixelFormat()
	{
		return pixelFormat;
	}

	public void SetPixelFormat(PixelDataFormat value)
	{
		pixelFormat = value;
	}

	public virtual void Initialize(MarkedStack stack)
	{
	}
}
