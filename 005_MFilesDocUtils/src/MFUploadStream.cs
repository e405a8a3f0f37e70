/*
 * Write-only, forward-only stream that sends written bytes to the vault as blocks of one upload
 * session and commits them to the given file ID and version on Dispose. The constructor opens the
 * session, every Write uploads its bytes at the current position together with the length so far,
 * and Dispose commits with the final length. The stream must be disposed for the upload to be
 * committed.
 */
using System;
using MFilesAPI;

namespace MFiles.DocUtils
{
	/// <summary>
	/// MFUploadStream helps upload multiple file versions to the server
	/// as well as keeps track of the current file size.
	/// </summary>
	internal class MFUploadStream : System.IO.Stream
	{
		private Vault _vault;
		private FileVer _file;
		private int _fileID;
		private int _fileVer;
		/// <summary>
		/// Upload session ID from UploadFileBlockBegin; set to -1 once committed.
		/// </summary>
		private long _upload;
		private long _pos;
		private long _length;

		public MFUploadStream(Vault vault, FileVer file)
			: this(vault, file.ID, file.Version)
		{
		}
		public MFUploadStream(Vault vault, int fileID, int fileVer)
		{
			// Assign the member variables.
			_vault = vault;
			_fileID = fileID;
			_fileVer = fileVer;

			// Begin the multiple file transfer block.
			_upload = _vault.ObjectFileOperations.UploadFileBlockBegin();
		}

		/// <summary>
		/// Built lazily from the stored IDs, since the second constructor receives no FileVer.
		/// </summary>
		public FileVer FileVer
		{
			get
			{
				if (_file == null)
				{
					_file = new FileVer();
					_file.ID = _fileID;
					_file.Version = _fileVer;
				}
				return _file;
			}
		}

		public int ID
		{
			get { return _fileID; }
		}

		public int Version
		{
			get { return _fileVer; }
		}
		public long UploadID
		{
			get { return _upload; }
		}

		public override bool CanRead
		{
			get { return false; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return true; }
		}

		public override long Length
		{
			get { return _length; }
		}

		public override long Position
		{
			get { return _pos; }
			set
			{
				if (value < 0 || value > Length)
					throw new ArgumentOutOfRangeException();
				_pos = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Length only grows: writing 100 bytes at 0 and then 50 gives length 150 and position 150.
		/// The chunk is copied into an exact-size array because the upload call receives an array,
		/// not an offset and count.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			_length = Math.Max(_length, _pos + count);

			byte[] bytes = new byte[count];
			for (int i = 0; i < count; i++)
			{
				bytes[i] = buffer[offset + i];
			}

			_vault.ObjectFileOperations.UploadFileBlock((int)_upload, _length, _pos, bytes);

			_pos += count;
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			throw new InvalidOperationException();
		}

		public override void SetLength(long value)
		{
			if (_length < 0)
			{
				throw new System.ArgumentOutOfRangeException("Length cannot be less than 0");
			}
			_length = value;
		}

		public override void Flush()
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// Commits only while a session is open; resetting to -1 makes a second Dispose do
			// nothing.
			if (_upload > 0)
				_vault.ObjectFileOperations.UploadFileCommit((int)_upload, _fileID, _fileVer, _length);

			_upload = -1;
		}

		/// <summary>
		/// Copies from the source's current position in 32767-byte chunks until Length bytes are
		/// read or Read returns 0, so the source must support Length.
		/// </summary>
		public void WriteAllFrom(System.IO.Stream stream)
		{
			const int bufferSize = 32767;
			byte[] buffer = new byte[bufferSize];
			int bytesRead = 0;
			while (bytesRead < stream.Length)
			{
				int read = stream.Read(buffer, 0, bufferSize);
				if (read == 0)
					break;
				this.Write(buffer, 0, read);
				bytesRead += read;
			}
		}
	}
}
