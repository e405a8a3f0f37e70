/*
 * Decodes an image from the stream with System.Drawing and returns its pixel width and height; a
 * null stream throws ArgumentNullException.
 */
using System;
using DrawingSize = System.Drawing.Size;
using System.IO;

internal static class ImageSizeReader
{
	internal static Dimensions2 ReadSize(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678696732));
		}
		using System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
		DrawingSize size = image.Size;
		return new Dimensions2(size.Width, size.Height);
	}
}
