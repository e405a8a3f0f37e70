/*
 * Records drawing into a Metafile written to a caller's stream. A 1×1 bitmap's Graphics supplies
 * the reference device context. Initialize must run before StartRecording, because the metafile is
 * created against the hdc it obtains. Dispose tears down in dependency order: metafile graphics,
 * then the metafile, then the hdc release and bitmap graphics, then the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal class MetafileRecorder : IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool disposeMetafileGraphics;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IntPtr hdc;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal Bitmap bitmap;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal Graphics bitmapGraphics;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal Metafile metafile;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal Graphics metafileGraphics;

	internal MetafileRecorder()
	{
		hdc = IntPtr.Zero;
	}

	internal void Initialize()
	{
		bitmap = new Bitmap(1, 1);
		bitmapGraphics = Graphics.FromImage(bitmap);
		// The hdc stays acquired until Dispose releases it, and the bitmap Graphics cannot be
		// disposed before that release.
		hdc = bitmapGraphics.GetHdc();
	}

	internal void StartRecording(RectangleF bounds, EmfType emfType, Stream stream, bool disposeGraphics)
	{
		disposeMetafileGraphics = disposeGraphics;
		// Bounds are in pixels, since the frame unit is fixed to MetafileFrameUnit.Pixel.
		metafile = new Metafile(stream, hdc, bounds, MetafileFrameUnit.Pixel, emfType);
		metafileGraphics = Graphics.FromImage(metafile);
	}

	internal void StartRecording(Rectangle bounds, EmfType emfType, Stream stream, bool disposeGraphics)
	{
		disposeMetafileGraphics = disposeGraphics;
		metafile = new Metafile(stream, hdc, bounds, MetafileFrameUnit.Pixel, emfType);
		metafileGraphics = Graphics.FromImage(metafile);
	}

	public virtual void Dispose()
	{
		if (disposeMetafileGraphics && metafileGraphics != null)
		{
			metafileGraphics.Dispose();
			metafileGraphics = null;
		}
		if (metafile != null)
		{
			metafile.Dispose();
			metafile = null;
		}
		if (bitmapGraphics != null)
		{
			if (hdc != IntPtr.Zero)
			{
				// The device context must be released back to the Graphics that produced it before
				// that Graphics is disposed.
				bitmapGraphics.ReleaseHdc(hdc);
			}
			bitmapGraphics.Dispose();
			bitmapGraphics = null;
		}
		if (bitmap != null)
		{
			bitmap.Dispose();
			bitmap = null;
		}
	}
}
