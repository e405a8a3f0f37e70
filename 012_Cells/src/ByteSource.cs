/*
 * Reads primitive values, strings and byte runs through one abstract interface over either a byte
 * array or a Stream, with FromBytes and FromStream picking the nested implementation. The array
 * variant keeps its own read offset into the supplied array. The stream variant reads through a
 * private buffer and notes at construction whether the stream can seek.
 */
using System.IO;
internal abstract partial class ByteSource
{
	private sealed partial class ArraySource : ByteSource
	{
		private readonly byte[] data;

		private int offset;

		internal ArraySource(byte[] data)
		{
			this.data = data;
		}
	}

	private sealed partial class StreamSource : ByteSource
	{
		private readonly bool canSeek;

		private readonly Stream stream;

		private byte[] buffer;

		private int bufferCount;

		private int bufferLimit;

		internal StreamSource(Stream stream)
		{
			this.stream = stream;
			canSeek = stream.CanSeek;
			// A seekable stream between 1 and 8191 bytes long gets a buffer of exactly its length,
			// so a 3000-byte stream gets 3000 bytes. Empty, larger or non-seekable streams get
			// 8192.
			int num = canSeek ? (int)stream.Length : 0;
			buffer = new byte[(num <= 0 || num >= 8192) ? 8192 : num];
			bufferCount = buffer.Length;
			bufferLimit = bufferCount;
		}
	}

	[Toggle(true)]
	internal abstract int Position
	{
		get;
		set;
	}

	[Toggle(true)]
	internal abstract void Reset();

	[Toggle(true)]
	internal abstract int Fill();

	[Toggle(true)]
	internal abstract void Discard();

	[Toggle(true)]
	internal abstract int ReadInt32();

	[Toggle(true)]
	internal abstract byte[] ReadBytes(int count);

	[Toggle(true)]
	internal abstract int ReadUInt8();

	[Toggle(true)]
	internal abstract int ReadInt16();

	[Toggle(true)]
	internal abstract int ReadUInt32();

	[Toggle(true)]
	internal abstract string ReadString();

	[Toggle(true)]
	internal abstract void Skip(int position);

	[Toggle(true)]
	internal abstract byte[] ReadRemaining();

	[Toggle(true)]
	internal abstract void Flush();

	[Toggle(true)]
	internal abstract void CopyTo(Stream stream, int length);

	internal static ByteSource FromBytes(byte[] data)
	{
		return new ArraySource(data);
	}

	internal static ByteSource FromStream(Stream s)
	{
		return new StreamSource(s);
	}
}
