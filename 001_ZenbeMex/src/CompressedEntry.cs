/*
 * Wraps a binary record as a compressed entry whose content is read through a stream, and checks a
 * trailing checksum once that stream has been fully read. VerifyChecksum expects the stream field
 * to hold a ChecksumStream and the reader field to hold the BackwardBufferedStream that supplies
 * the trailer, so both must be set before it is called. BackwardBufferedStream serves bytes from a
 * 512-byte buffer and keeps the last 22 bytes of its first read out of the readable range.
 */
using System;
using System.Diagnostics;
using System.IO;

internal abstract partial class CompressedEntry {
	internal BinaryRecord2 source;
	internal Stream stream;

	internal BackwardBufferedStream reader;

	internal CompressedEntry(BinaryRecord2 source) {
		this.source = source;
	}

	public virtual Stream OpenStream() => source.GetContext();

	public bool IsSourceBinary() => source is BinarySource;

	/// <summary>
	/// Throws ArchiveWriteException when the source is not a BinarySource. Reading the stream to
	/// its end lets the hasher see every data byte. The first two trailer bytes are hashed as well,
	/// and the digest is compared with the trailer bytes that follow them: a 4-byte digest, for
	/// example, is checked against trailer[2..5].
	/// </summary>
	public bool VerifyChecksum() {
		if (!IsSourceBinary())
			throw new ArchiveWriteException(StringTable2.Lookup(-2077981085));

		ChecksumStream checksumStream = (ChecksumStream)stream;
		while (stream.ReadByte() >= 0) ;

		byte[] trailer = reader.GetTrailer();
		IByteStream hasher = checksumStream.GetHasher();
		hasher.WriteChunk(trailer, 0, 2);
		byte[] expected = Checksum.Compute(hasher);
		byte[] actual = new byte[expected.Length];
		Array.Copy(trailer, 2, actual, 0, actual.Length);
		return ByteArrayHelper.AreEqual(expected, actual);
	}

	internal sealed partial class BackwardBufferedStream : ByteStreamBase {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Stream baseStream;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int bufferPosition;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int bufferLength;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte[] buffer = new byte[512];

		/// <summary>
		/// Throws EndOfStreamException when fewer than 22 bytes come back. Otherwise, for example,
		/// 512 bytes read leave 490 readable.
		/// </summary>
		internal BackwardBufferedStream(Stream baseStream) {
			var count = Guard.CheckBuffer(baseStream, buffer, 0, buffer.Length);
			if (count < 22)
				throw new EndOfStreamException();

			this.baseStream = baseStream;
			bufferPosition = 0;
			bufferLength = count - 22;
		}

		/// <summary>
		/// Copies whatever is left in the buffer and refills through FillBuffer while more is
		/// requested. If a refill yields nothing, it returns the short count read so far.
		/// </summary>
		public override int Read(byte[] target, int offset, int count) {
			Guard.CheckBuffer(target, offset, count);
			var available = bufferLength - bufferPosition;
			var position = offset;
			while (count > available) {
				Array.Copy(buffer, bufferPosition, target, position, available);
				bufferPosition += available;
				position += available;
				count -= available;
				if ((available = FillBuffer()) < 1)
					return position - offset;
			}

			Array.Copy(buffer, bufferPosition, target, position, count);
			bufferPosition += count;
			return position + count - offset;
		}

		public override int ReadByte() {
			if (bufferPosition < bufferLength)
				return buffer[bufferPosition++];

			return FillBuffer() >= 1 ? buffer[bufferPosition++] : -1;
		}
	}
}
