/*
 * Enumerates the frames of a WebP stream as LayerState objects, reading through a
 * WebPFrameEnumerator2 built from the same stream, image and load options. The object is its own
 * enumerator, so GetEnumerator returns this and all enumerations share one position. It holds up
 * to two frames, current and previous, and disposes both along with the reader.
 */
using SelneNo;
using SelneNo.FileFormats.Webp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class WebPFrameEnumerator : IEnumerable<LayerState>, IEnumerable, IEnumerator<LayerState>, IDisposable, IEnumerator, IObjectWithBounds
{
	private readonly WebPFrameEnumerator2 frameReader;

	private readonly WebPImage image;

	private LayerState current;

	private LayerState previous;

	private LoadOptions loadOptions;

	public WebPFrameEnumerator(Stream stream, WebPImage image, LoadOptions loadOptions)
	{
		frameReader = new WebPFrameEnumerator2(stream, image, loadOptions);
		this.image = image;
		this.loadOptions = loadOptions;
	}

	object IEnumerator.Current => Current;

	public LayerState Current => current;

	public Size Size => Bounds.Size;

	/// <summary>
	/// Size, Width and Height all derive from here: an empty rectangle before any frame exists,
	/// otherwise the current frame's size at origin 0, 0.
	/// </summary>
	public Rectangle Bounds
	{
		get
		{
			if (Current == null)
			{
				return Rectangle.Empty;
			}
			return new Rectangle(0, 0, Current.Width, Current.Height);
		}
	}

	public int Width => Bounds.Width;

	public int Height => Bounds.Height;

	public WebpFileInfo GetMetadata()
	{
		return frameReader.GetHeader();
	}

	System.Collections.IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public IEnumerator<LayerState> GetEnumerator()
	{
		return this;
	}

	public bool MoveNext()
	{
		return (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", new object[] { this });
	}

	public void Reset()
	{
		// Both held frames are flagged to clear before drawing, and only then does the reader
		// rewind.
		if (current != null)
		{
			current.ClearsBeforeDraw = true;
		}
		if (previous != null)
		{
			previous.ClearsBeforeDraw = true;
		}
		frameReader.Reset();
	}

	public void Dispose()
	{
		if (current != null)
		{
			current.Dispose();
		}
		if (previous != null)
		{
			previous.Dispose();
		}
		frameReader.Dispose();
	}

	private void SwapFrames()
	{
		// The swap keeps both references, so Dispose still releases both frames whichever slot
		// each ends in.
		LayerState layer = current;
		current = previous;
		previous = layer;
	}
}
