using System;
using MFilesAPI;

namespace MFiles.DocUtils
{
	/// <summary>
	/// MFDownloadStream reads a file version from the server block by block,
	/// from the start to the end of the file.
	/// </summary>
	internal class MFDownloadStream : System.IO.Stream
	{
		private Vault _vault;
		private int _download;
		private long _pos;
		private long _length;

		public MFDownloadStream(Vault vault, FileVer file)
		{
			// Assign the member variables.
			_vault = vault;

			// Begin the block download; a missing file version throws the vault's COM error here.
			FileDownloadSession session = _vault.ObjectFileOperations.DownloadFileInBlocks_Begin(file.ID, file.Version);
			_download = session.DownloadID;
			_length = session.FileSize;
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override long Length
		{
			get { return _length; }
		}

		public override long Position
		{
			get { return _pos; }
			set { throw new InvalidOperationException(); }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (_pos >= _length || count == 0)
				return 0;

			byte[] block = _vault.ObjectFileOperations.DownloadFileInBlocks_ReadBlock(_download, count, _pos);
			Array.Copy(block, 0, buffer, offset, block.Length);
			_pos += block.Length;
			return block.Length;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new InvalidOperationException();
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			throw new InvalidOperationException();
		}

		public override void SetLength(long value)
		{
			throw new InvalidOperationException();
		}

		public override void Flush()
		{
		}
	}
}
