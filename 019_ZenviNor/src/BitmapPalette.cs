/*
 * Holds a document reference, a palette and a bit depth for a bitmap; only the depth setter checks
 * its input.
 */
using System;

internal sealed class BitmapPalette
{
	private DocumentModel document;

	private int bitsPerPixel = 1;

	private ZenviNor.IColorPalette palette;

	public BitmapPalette()
	{
	}

	public DocumentModel GetDocument()
	{
		return document;
	}

	public void SetDocument(DocumentModel value)
	{
		document = value;
	}

	public int GetBitsPerPixel()
	{
		return bitsPerPixel;
	}

	public void SetBitsPerPixel(int value)
	{
		// Only 1, 4 and 8 are accepted; anything else throws NotSupportedException and keeps the
		// previous depth, initially 1.
		switch (value)
		{
		case 1:
		case 4:
		case 8:
			bitsPerPixel = value;
			break;
		default:
			throw new NotSupportedException();
		}
	}

	public ZenviNor.IColorPalette GetPalette()
	{
		return palette;
	}

	public void SetPalette(ZenviNor.IColorPalette value)
	{
		palette = value;
	}
}
