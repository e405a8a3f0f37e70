/*
 * Decodes a stream into a bitmap wrapped as an image item, then rebuilds the info dictionary. If
 * decoding throws, it draws a placeholder sized from the collection given to SetSource instead.
 * SetSource must therefore run before DecodeImage for that fallback to be reachable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

internal class PrimitiveBase : BinaryStreamSource
{
	private Collection2 info;

	private Collection2 source;

	[SpecialName]
	internal override bool IsEnabled()
	{
		return true;
	}

	internal PrimitiveBase(DocumentContext5 context)
		: base(OutputMode.Image, context)
	{
	}

	[SpecialName]
	internal override Collection2 GetInfo()
	{
		// Stays null until InitializeDefaults runs, which DecodeImage does after every successful
		// load.
		return info;
	}

	protected PrimitiveBase(OutputMode mode, DocumentContext5 context)
		: base(mode, context)
	{
	}

	internal override ByteItem DecodeImage(Stream stream)
	{
		Bitmap2 bitmap = LoadBitmap(stream);
		// Runs only after LoadBitmap returns, so a failed decode with no placeholder leaves the
		// previous info in place.
		InitializeDefaults();
		return new ImageSource(bitmap);
	}

	internal override void SetSource(Collection2 collection)
	{
		source = collection;
	}

	protected void InitializeDefaults()
	{
		Dictionary<string, ByteItem> dictionary = new Dictionary<string, ByteItem>
		{
			{
				StringTable.cgza(1246909565),
				new IntegerObject(8L)
			},
			{
				StringTable.cgza(1246909542),
				new ErrorMessage(StringTable.cgza(1246907359))
			}
		};
		info = new Collection2(epmt(), dictionary);
	}

	private Bitmap2 LoadBitmap(Stream stream)
	{
		try
		{
			return new Bitmap2(new Bitmap(stream));
		}
		catch (Exception ex)
		{
			// A missing source or key yields -1.
			int width = source?.aaid(StringTable.cgza(1247143154), -1) ?? (-1);
			int height = source?.aaid(StringTable.cgza(1247143150), -1) ?? (-1);
			// Both sides must be positive, so a width of 100 with no height still falls through to
			// the throw.
			if (height > 0 && width > 0)
			{
				return PlaceholderImageFactory.CreatePlaceholderImage(width, height);
			}
			// Keeps the original decode exception as the inner exception.
			throw new ParseStateException(StringTable.cgza(1246905534), ex);
		}
	}
}
