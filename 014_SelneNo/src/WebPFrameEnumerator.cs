/*
 * Enumerates the frames of a WebP stream and serves as its own enumerator. GetEnumerator returns
 * this same instance, so every enumeration shares one position. A chunk reader built from the
 * stream, image and options reads the data. MoveNext passes this instance to an invoker obtained
 * from Resources and returns its boolean result. The bounds members describe the current frame at
 * origin (0, 0) and are empty before a frame is current.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Webp;

#region Classes

internal sealed class WebPFrameEnumerator : IEnumerable<ImageFrame>, IEnumerator<ImageFrame>, IObjectWithBounds
{
	private readonly WebPChunkEnumerator chunkEnumerator;
	private readonly WebPImage image;
	/// <summary>
	/// The current frame and the one before it are both held, so Reset and Dispose handle each of
	/// them.
	/// </summary>
	private ImageFrame currentFrame;
	private ImageFrame previousFrame;
	private LoadOptions loadOptions;

	public WebPFrameEnumerator(Stream stream, WebPImage webPImage, LoadOptions options)
	{
		this.chunkEnumerator = new WebPChunkEnumerator(stream, webPImage, options);
		this.image = webPImage;
		this.loadOptions = options;
	}

	object IEnumerator.Current
	{
		get
		{
			return Current;
		}
	}

	public ImageFrame Current
	{
		get
		{
			return currentFrame;
		}
	}

	public Size Size
	{
		get
		{
			return Bounds.Size;
		}
	}

	public Rectangle Bounds
	{
		get
		{
			if (Current == null)
			{
				return Rectangle.Empty;
			}

			var left = 0;
			var top = 0;
			var width = Current.Width;
			var bounds = new Rectangle(left, top, width, Current.Height);
			return bounds;
		}
	}

	public int Width
	{
		get
		{
			return Bounds.Width;
		}
	}

	public int Height
	{
		get
		{
			return Bounds.Height;
		}
	}

	public WebpImageInfo GetFrameHeader()
	{
		var header = chunkEnumerator.GetHeader();
		return header;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		var enumerator = GetEnumerator();
		return enumerator;
	}

	public IEnumerator<ImageFrame> GetEnumerator()
	{
		return this;
	}

	public bool MoveNext()
	{
		var args = new object[1];
		args[0] = this;
		var moved = (bool)Resources.GetInvoker().Invoke(Resources.OpenResource(), "a\"oP01,CWB", args);
		return moved;
	}

	/// <summary>
	/// Only marks the held frames for disposal after display, then rewinds the chunk reader.
	/// Dispose instead disposes both frames and the reader.
	/// </summary>
	public void Reset()
	{
		if (this.currentFrame != null)
		{
			this.currentFrame.DisposeAfterDisplay = true;
		}

		if (previousFrame != null)
		{
			previousFrame.DisposeAfterDisplay = true;
		}

		chunkEnumerator.Reset();
	}

	public void Dispose()
	{
		if (this.currentFrame != null)
		{
			this.currentFrame.Dispose();
		}

		if (previousFrame != null)
		{
			previousFrame.Dispose();
		}

		chunkEnumerator.Dispose();
	}

	// ReSharper disable once UnusedMember.Local
	private void SwapFrames()
	{
		// Exchanges the current and previous frame references without disposing either.
		var frame = currentFrame;
		currentFrame = previousFrame;
		previousFrame = frame;
	}
}
#endregion
