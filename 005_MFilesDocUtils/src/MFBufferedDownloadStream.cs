using System;
using System.IO;
using MFilesAPI;

namespace MFiles.DocUtils
{
	/// <summary>
	/// MFBufferedDownloadStream downloads the whole file version into memory
	/// when it is created, so that it can be read again and seeked.
	/// </summary>
	internal class MFBufferedDownloadStream : MFDownloadStream
	{
		private MemoryStream _buffer = new MemoryStream();

		public MFBufferedDownloadStream(Vault vault, FileVer file)
			: base(vault, file)
		{
			// 32767 bytes are read per block, as MFUploadStream sends them.
			const int bufferSize = 32767;
			byte[] buffer = new byte[bufferSize];
			for (int read = base.Read(buffer, 0, bufferSize); read > 0; read = base.Read(buffer, 0, bufferSize))
				_buffer.Write(buffer, 0, read);
			_buffer.Position = 0;
		}

		public override bool CanSeek
		{
			get { return _buffer.CanSeek; }
		}

		public override long Length
		{
			get { return _buffer.Length; }
		}

		public override long Position
		{
			get { return _buffer.Position; }
			set { _buffer.Position = value; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return _buffer.Read(buffer, offset, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return _buffer.Seek(offset, origin);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_buffer.Dispose();
			base.Dispose(disposing);
		}
	}
}
