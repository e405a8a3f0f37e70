using System;
using System.IO;

/// <summary>
/// Base class for data that may be followed by an integrity check
/// </summary>
internal abstract partial class IntegrityStream
{
	/// <summary>
	/// Data provider
	/// </summary>
	internal OwnerNode provider;
	/// <summary>
	/// Data stream
	/// </summary>
	internal global::System.IO.Stream innerStream;
	/// <summary>
	/// Stream that holds back the trailing bytes
	/// </summary>
	internal TrailerStream trailerReader;
	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="provider">Data provider</param>
	internal IntegrityStream(OwnerNode provider)
	{
		this.provider = provider;
	}
	/// <summary>
	/// Returns data
	/// </summary>
	public virtual global::System.IO.Stream OpenStream() { return provider.ReadAll(); }
	/// <summary>
	/// Checks whether the data is integrity protected
	/// </summary>
	public bool IsIntegrityProtected() { return provider is FlagByteRecord; }
	/// <summary>
	/// Checks the integrity of the data
	/// </summary>
	/// <returns><b>true</b> if the integrity check passed</returns>
	public bool VerifyIntegrity()
	{
		// Throws NestedException when the provider is not a FlagByteRecord.
		if (!IsIntegrityProtected())
			throw new NestedException("data not integrity protected.");
		// The cast throws unless innerStream is a TeeStream3.
		TeeStream3 teeStream = (TeeStream3)innerStream;
		// Drains the rest of the data so the tap has seen every byte before the trailer is
		// checked.
		while (innerStream.ReadByte() >= 0)
		{
		}
		byte [] mac = trailerReader.GetTrailer();
		IByteStream dgst = teeStream.GetReadTap();
		// The first two trailer bytes go into the digest, and the check value starts at trailer
		// offset 2.
		dgst.WriteBytes(mac, 0, 2);
		byte [] calculatedMac = ByteTransformer.DoFinal(dgst);
		byte [] trimmedMac = new byte[calculatedMac.Length];
		// With the 22-byte trailer, a 20-byte calculated value exactly covers trailer bytes 2 to
		// 21.
		Array.Copy(mac, 2, trimmedMac, 0, trimmedMac.Length);
		return ArrayUtilities.ByteArraysEqualConstantTime(calculatedMac, trimmedMac);
	}
	/// <summary>
	/// Stream that holds back the trailing bytes
	/// </summary>
	internal sealed partial class TrailerStream : ReadOnlyStreamBase
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly global::System.IO.Stream source;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int bufferPosition;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int bufferEnd;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly byte[] data = new byte[512];

		internal TrailerStream(global::System.IO.Stream source)
		{
			// Fewer than 22 bytes cannot hold the trailer, so the stream is rejected with
			// EndOfStreamException.
			int bytesRead = StreamUtility.ReadBlock(source, data, 0, data.Length);
			if (bytesRead < 22)
				throw new EndOfStreamException();
			this.source = source;
			bufferPosition = 0;
			// The last 22 bytes read are held back from callers. For example, a full 512-byte read
			// leaves 490 bytes readable.
			bufferEnd = bytesRead - 22;
		}

		public override int ReadByte()
		{
			if (bufferPosition < bufferEnd)
				return data[bufferPosition++];
			if (FillBuffer() < 1)
				return -1;
			return data[bufferPosition++];
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int len = bufferEnd - bufferPosition;
			int off = offset;
			// Copies what is buffered, refills and repeats; a short count is returned once no more
			// data comes.
			while (count > len)
			{
				System.Array.Copy(data, bufferPosition, buffer, off, len);
				this.bufferPosition += len;
				off += len;
				count -= len;
				if ((len = FillBuffer()) < 1)
					return off - offset;
			}
			System.Array.Copy(data, bufferPosition, buffer, off, count);
			this.bufferPosition += count;
			return off + count - offset;
		}
	}
}
