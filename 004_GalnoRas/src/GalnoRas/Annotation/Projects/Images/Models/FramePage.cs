/*
 * Keeps one TIFF frame in two forms: a loaded TiffImage and a stream of its saved bytes. The
 * constructor fills both. StreamToImage swaps in a new stream and reloads the image from it.
 * Dispose releases whichever stream and image are current.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Tiff;

namespace GalnoRas.Annotation.Projects.Images.Models
{
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class FramePage : IDisposable
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private Stream _stream;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly int _frameNumber;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private TiffImage _frameImage;

		public int FrameNumber
		{
			get
			{
				return _frameNumber;
			}
		}

		public TiffImage FrameImage
		{
			get
			{
				return _frameImage;
			}
			set
			{
				_frameImage = value;
			}
		}

		public FramePage(int frameNumber, TiffFrame frame)
		{
			_frameNumber = frameNumber;
			// The cast throws InvalidCastException if ImageLoader9 returns an image that is not a
			// TiffImage.
			FrameImage = (TiffImage)ImageLoader9.Load(TiffFrame.CopyFrame(frame));
			_stream = new MemoryStream();
			FrameImage.Save(_stream);
		}

		public Stream GetStream()
		{
			return _stream;
		}

		public void StreamToImage(Stream stream)
		{
			// Rewinding lets loading start at the first byte wherever the caller left the
			// position, so the stream must be seekable.
			stream.Seek(0L, SeekOrigin.Begin);
			// The stream is kept and later disposed by Dispose, so the caller gives up ownership
			// of it.
			_stream = stream;
			FrameImage = (TiffImage)ImageLoader9.Load(_stream);
		}

		public void Dispose()
		{
			_stream.Dispose();
			FrameImage.Dispose();
		}
	}
}
