/*
 * Wraps a DICOM page as an image frame. While the page is null, the getters return zero, or Png
 * for the format. Export encodes the page into a rewound in-memory stream and records its size.
 * Dispose6 records the container's stream length, then releases the page.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Dicom;
using SelneNo.ImageOptions;

internal sealed class DicomPageAdapter : IImageFrame
{
	internal DicomPage page;

	private long encodedLength;

	private long sourceLength;

	public DicomPageAdapter(DicomPage page)
	{
		this.page = page;
		// Both lengths stay zero until Export or Dispose6 sets them.
		SetEncodedLength(0L);
		SetSourceLength(0L);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int Width()
	{
		if (page == null)
		{
			return 0;
		}
		return page.Index;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int Height()
	{
		if (page == null)
		{
			return 0;
		}
		return ((Image)page).Width;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int PixelHeight()
	{
		if (page == null)
		{
			return 0;
		}
		return ((Image)page).Height;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int Y()
	{
		if (page == null)
		{
			return 0;
		}
		return ((Image)page).BitsPerPixel;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public FileFormat Format()
	{
		if (page == null)
		{
			return FileFormat.Png;
		}
		return ((Image)page).FileFormat;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public long Length()
	{
		return encodedLength;
	}

	internal void SetEncodedLength(long value)
	{
		encodedLength = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public long Position()
	{
		return sourceLength;
	}

	internal void SetSourceLength(long value)
	{
		sourceLength = value;
	}

	public Stream Data()
	{
		// Data is Export with default PNG options, so each call encodes the page again and returns
		// a new stream.
		return Export(new PngOptions());
	}

	public Stream Export(ImageOptionsBase saveOptions)
	{
		Stream stream = new MemoryStream();
		TypeCache<ConfigVerifier>.GetOrCreate().SetValue(page, true);
		((Image)page).Save(stream, saveOptions);
		// The encoded size is what Length reports afterwards, so it reflects the most recent
		// export.
		SetEncodedLength(stream.Length);
		// Rewinding lets the caller read the encoded image from its first byte.
		stream.Seek(0L, SeekOrigin.Begin);
		return stream;
	}

	public void Dispose6()
	{
		// The container's stream length is read while the page is still alive. Afterwards page is
		// null, so the dimension and format getters fall back to their defaults.
		SetSourceLength((long)((DataStreamSupporter)((Image)page).Container).DataStreamContainer.Length);
		((DisposableObject)page)?.Dispose();
		page = null;
	}
}
