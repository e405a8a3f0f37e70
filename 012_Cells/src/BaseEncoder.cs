/*
 * Abstract base for encoders that write bitmaps to an output stream. It stores the render options,
 * a page count, a flag and the stream for subclasses to use. Create always returns a
 * MultiPageTiffWriter, whatever the options say. IsFinal is true only when the options choose
 * CCITT Group 3 or Group 4 compression.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Aspose.Cells.GridDesktop;
using System.Windows.Forms;

internal abstract class BaseEncoder : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RenderOptions5 options;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool flag;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int count;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Stream Output;

	public abstract void Dispose();

	internal abstract void WriteBitmap(Bitmap bitmap);

	internal abstract bool IsDone();

	protected BaseEncoder(RenderOptions5 options, int count, bool flag, Stream output)
	{
		this.options = options;
		this.count = count;
		this.flag = flag;
		Output = output;
	}

	internal virtual void Flush()
	{
	}

	protected bool IsFinal()
	{
		if (options.bnel() == CompressionKind.Ccitt3)
		{
			return true;
		}
		return options.bnel() == CompressionKind.Ccitt4;
	}

	internal static BaseEncoder Create(RenderOptions5 options, int count, bool flag, Stream output)
	{
		return new MultiPageTiffWriter(options, count, flag, output);
	}
}
