/*
 * Presents several byte sources as one continuous stream by keeping an ordered list of segments,
 * each mapping a range of virtual positions onto a window of an underlying source. While the list
 * holds a single segment, every operation falls through to the base class. Once InsertStream
 * splits a segment, the class keeps its own position and routes reads, writes and length changes
 * segment by segment. FindBufferAt locates the segment holding a virtual position and starts every
 * multi-segment operation. Sources registered for ownership are disposed together with the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CompositeStream : ByteSource
{
	/// <summary>
	/// Window onto an underlying source: Offset is where the segment's bytes begin inside that
	/// source and End is where they stop, and the setters keep Offset from exceeding End.
	/// </summary>
	internal sealed class SourceSlice
	{
		private readonly ByteSource buffer;

		private int bufferStart;

		private int bufferEnd;

		public SourceSlice(ByteSource buffer, int start, int end)
		{
			this.buffer = buffer;
			bufferStart = start;
			bufferEnd = end;
		}

		public ByteSource Source()
		{
			return buffer;
		}

		public int Offset()
		{
			return bufferStart;
		}

		/// <summary>
		/// Accepts only offsets from zero up to the current length of the source; anything else
		/// throws.
		/// </summary>
		public void SetOffset(int v)
		{
			if (v >= 0 && v <= buffer.GetLength())
			{
				bufferStart = v;
				return;
			}
			throw new DataException3(string.Format(ResourceStrings.GetString(-1405837588), v));
		}

		public int End()
		{
			return bufferEnd;
		}

		/// <summary>
		/// Rejects values outside zero to the source length, and pulls the offset down when the new
		/// end lies before it so the window never inverts.
		/// </summary>
		public void SetEnd(int v)
		{
			if (v < 0 || v > buffer.GetLength())
			{
				throw new DataException3(string.Format(ResourceStrings.GetString(-1405837588), v));
			}
			if (v < bufferStart)
			{
				bufferStart = v;
			}
			bufferEnd = v;
		}
	}

	/// <summary>
	/// Maps the virtual range Start to End of the composite stream onto its SourceSlice; insertions
	/// and length changes move both ranges by the same amount.
	/// </summary>
	internal sealed class Segment
	{
		private readonly SourceSlice buffer;

		private int bufferStart;

		private int bufferEnd;

		public Segment(int start, int end, SourceSlice buffer)
		{
			this.buffer = buffer;
			bufferStart = start;
			bufferEnd = end;
		}

		public SourceSlice Window()
		{
			return buffer;
		}

		public int Start()
		{
			return bufferStart;
		}

		public void SetStart(int v)
		{
			bufferStart = v;
		}

		public int End()
		{
			return bufferEnd;
		}

		/// <summary>
		/// Like SourceSlice.SetEnd it lowers Start when needed, but performs no range check.
		/// </summary>
		public void SetEnd(int v)
		{
			if (v < bufferStart)
			{
				bufferStart = v;
			}
			bufferEnd = v;
		}
	}

	/// <summary>
	/// Segments in order of virtual position; each one's Start equals the previous one's End, so
	/// the last End is the total length.
	/// </summary>
	private List<Segment> buffers;

	/// <summary>
	/// Current position, used only while more than one segment exists; with one segment the base
	/// class tracks it.
	/// </summary>
	private int virtualPosition;

	/// <summary>
	/// Sources this stream disposes; only those passed with the ownership flag set are added.
	/// </summary>
	private List<ByteSource> streams;

	public CompositeStream(Stream s)
		: this(s, defaultCloseBaseStream: false)
	{
	}

	public CompositeStream(Stream s, bool defaultCloseBaseStream)
		: base(s, defaultCloseBaseStream)
	{
		buffers = new List<Segment>();
		streams = new List<ByteSource>();
		ByteSource stream = new ByteSource(s, defaultCloseBaseStream);
		// The wrapper is tracked for disposal only when the base stream should close with this
		// one.
		if (defaultCloseBaseStream)
		{
			streams.Add(stream);
		}
		// The first segment covers the whole stream, from position zero to its length.
		Segment bufferWithRange = new Segment(0, (int)s.Length, new SourceSlice(stream, 0, (int)stream.GetLength()));
		buffers.Add(bufferWithRange);
	}

	public CompositeStream(ByteSource d, bool v)
		: base(d.GetBaseStream())
	{
		buffers = new List<Segment>();
		streams = new List<ByteSource>();
		// The passed source becomes owned only when v is true.
		if (v)
		{
			streams.Add(d);
		}
		Segment bufferWithRange = new Segment(0, (int)d.GetLength(), new SourceSlice(d, 0, (int)d.GetLength()));
		buffers.Add(bufferWithRange);
	}

	public object ResolveSource()
	{
		EnsureOpen();
		Segment ret = null;
		// Throws when no segment covers the current position.
		if (FindBufferAt((int)GetPosition(), out ret) == -1 || ret == null)
		{
			throw new DataException3(string.Format(ResourceStrings.GetString(-1405837766), GetPosition()));
		}
		return ret.Window().Source().GetSourceObject();
	}

	public override long GetPosition()
	{
		if (buffers.Count == 1)
		{
			return base.GetPosition();
		}
		return virtualPosition;
	}

	public override void SetPosition(long position)
	{
		if (buffers.Count == 1)
		{
			base.SetPosition(position);
		}
		else
		{
			// Truncated to int, so virtual positions are limited to int range.
			virtualPosition = (int)position;
		}
	}

	public override Stream GetBaseStream()
	{
		return base.GetBaseStream();
	}

	public override long GetLength()
	{
		if (buffers.Count == 1)
		{
			return base.GetLength();
		}
		return buffers[buffers.Count - 1].End();
	}

	public override void SetLength(long length)
	{
		if (buffers.Count == 1)
		{
			base.SetLength(length);
			return;
		}
		// Growing: the last segment, its source and its window all extend by the difference; for
		// example, end 120 and length 130 add 10 bytes to each.
		Segment val = buffers[buffers.Count - 1];
		int end = val.End();
		if (end <= length)
		{
			int num = (int)length - end;
			val.SetEnd((int)length);
			ByteSource source = val.Window().Source();
			source.SetLength(source.GetLength() + num);
			SourceSlice slice = val.Window();
			slice.SetEnd(slice.End() + num);
			return;
		}
		// Shrinking: the segment holding the new length is kept, every later segment is dropped,
		// and the kept segment, its source and its window are cut by the excess. Dropping down to
		// one segment returns the stream to base-class delegation.
		Segment ret = null;
		int num2 = (int)length;
		int num3 = FindBufferAt(num2, out ret);
		if (num3 == -1 || ret == null)
		{
			throw new DataException3(string.Format(ResourceStrings.GetString(-1405837766), num2));
		}
		if (num3 < buffers.Count - 1)
		{
			buffers.RemoveRange(num3 + 1, buffers.Count - num3 - 1);
		}
		int num4 = (int)length;
		end = ret.End();
		int num5 = end - num4;
		ret.SetEnd(num4);
		ByteSource source2 = ret.Window().Source();
		source2.SetLength(source2.GetLength() - num5);
		SourceSlice slice2 = ret.Window();
		slice2.SetEnd(slice2.End() - num5);
	}

	public override bool CanRead()
	{
		if (buffers.Count == 1)
		{
			return base.CanRead();
		}
		// Every segment's source must allow reading; one refusal makes the whole stream refuse.
		foreach (Segment buffer in buffers)
		{
			if (!buffer.Window().Source().CanRead())
			{
				return false;
			}
		}
		return true;
	}

	public override bool CanSeek()
	{
		if (buffers.Count == 1)
		{
			return base.CanSeek();
		}
		foreach (Segment buffer in buffers)
		{
			if (!buffer.Window().Source().CanSeek())
			{
				return false;
			}
		}
		return true;
	}

	public override bool CanWrite()
	{
		if (buffers.Count == 1)
		{
			return base.CanWrite();
		}
		foreach (Segment buffer in buffers)
		{
			if (!buffer.Window().Source().CanWrite())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Splits the segment containing position into a head and a tail and places the whole buffer
	/// between them, shifting later segments by its length. For a single segment 0 to 100 and a
	/// 20-byte buffer at 40, the result is 0 to 40, then 40 to 60 over the buffer, then 60 to 120
	/// over source bytes 40 to 100.
	/// </summary>
	public void InsertStream(int position, ByteSource buffer, bool closeBaseStreamByDefault)
	{
		Segment ret = null;
		int num2 = FindBufferAt(position, out ret);
		if (num2 == -1 || ret == null)
		{
			throw new DataException3(string.Format(ResourceStrings.GetString(-1405837705), position));
		}
		if (closeBaseStreamByDefault)
		{
			streams.Add(buffer);
		}
		// Bytes of the found segment before and after the insertion point.
		int num3 = position - ret.Start();
		int num4 = ret.End() - position;
		int length = (int)buffer.GetLength();
		ret.SetEnd(ret.Start() + num3);
		ret.Window().SetEnd(ret.Window().Offset() + num3);
		Segment val = new Segment(position, position + (int)buffer.GetLength(), new SourceSlice(buffer, 0, (int)buffer.GetLength()));
		// The tail continues in the original source right after the trimmed head's window.
		Segment val2 = new Segment(val.End(), val.End() + num4, new SourceSlice(ret.Window().Source(), ret.Window().End(), ret.Window().End() + num4));
		List<Segment> list = new List<Segment>();
		list.Add(val);
		list.Add(val2);
		for (int i = num2 + 1; i < buffers.Count; i++)
		{
			Segment val3 = buffers[i];
			val3.SetStart(val3.Start() + length);
			Segment val4 = buffers[i];
			val4.SetEnd(val4.End() + length);
		}
		// Copied while the list still has one segment, so the position survives the switch to
		// virtual tracking.
		if (buffers.Count == 1)
		{
			virtualPosition = (int)base.GetPosition();
		}
		buffers.InsertRange(num2 + 1, list);
	}

	public override void Flush()
	{
		if (buffers.Count == 1)
		{
			base.Flush();
			return;
		}
		foreach (Segment buffer in buffers)
		{
			buffer.Window().Source().Flush();
		}
	}

	public override void Write(byte[] buffer)
	{
		if (buffers.Count == 1)
		{
			base.Write(buffer);
		}
		else
		{
			Write(buffer, 0, buffer.Length);
		}
	}

	public override void WriteByte(byte value)
	{
		if (buffers.Count == 1)
		{
			base.WriteByte(value);
			return;
		}
		EnsureOpen();
		Write(new byte[1] { value });
	}

	public override int Read(byte[] buffer)
	{
		if (buffers.Count == 1)
		{
			return base.Read(buffer);
		}
		return Read(buffer, 0, buffer.Length);
	}

	public override byte[] Read()
	{
		if (buffers.Count == 1)
		{
			return base.Read();
		}
		EnsureOpen();
		return ReadRange(0L, GetLength());
	}

	public override byte[] ReadRange(long pos, long count)
	{
		if (buffers.Count == 1)
		{
			return base.ReadRange(pos, count);
		}
		EnsureOpen();
		// pos must lie inside the stream, and pos plus count must not pass its end when count is
		// positive.
		if (pos >= GetLength() || pos < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405837373), ResourceStrings.GetString(-1405837354));
		}
		if (count > GetLength())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405837565), ResourceStrings.GetString(-1405837546));
		}
		if (count + pos > GetLength() && count > 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405837497));
		}
		// A stream that cannot seek can only be read from where it already is.
		if (CanSeek())
		{
			SetPosition(pos);
		}
		else if (GetPosition() != pos)
		{
			throw new DataException3(ResourceStrings.GetString(-1405839226));
		}
		byte[] array = new byte[count];
		// Reads count bytes starting from the position just set.
		Read(array);
		return array;
	}

	/// <summary>
	/// Walks from the segment holding the position to the one holding the end, repositioning each
	/// source and reading up to the rest of that segment. With segments 0 to 40, 40 to 60 and 60 to
	/// 120, position 30 and length 20 give end 50: 10 bytes come from source offset 30 of the first
	/// segment and 10 from offset 0 of the second.
	/// </summary>
	public override int Read(byte[] buffer, int offset, int length)
	{
		if (buffers.Count == 1)
		{
			return base.Read(buffer, offset, length);
		}
		int num = (int)GetPosition();
		// Clamped to the total length so reads stop at the end.
		int end = Math.Min(num + length, (int)GetLength());
		int num2 = FindBufferAt(num, out var ret);
		// Because FindBufferAt treats a segment's End as inside it, an end on a boundary keeps the
		// loop from touching the next segment.
		int num3 = FindBufferAt(end, out ret);
		int num4 = num - buffers[num2].Start();
		int num5 = buffers[num2].Window().Offset() + num4;
		int num6 = end - num;
		int num7 = 0;
		for (int i = num2; i <= num3; i++)
		{
			ret = buffers[i];
			ByteSource val = ret.Window().Source();
			// Only the first segment starts mid-window; later ones begin at their window offset
			// and virtual Start.
			num5 = ((i == num2) ? num5 : ret.Window().Offset());
			num = ((i == num2) ? num : ret.Start());
			val.SetPosition(num5);
			int num8 = Math.Min(ret.End() - num, num6);
			int num9 = val.Read(buffer, offset + num7, num8);
			num7 += num9;
			num6 -= num9;
		}
		// Advances by the bytes actually read.
		SetPosition(GetPosition() + num7);
		return num7;
	}

	public override int ReadByte()
	{
		if (buffers.Count == 1)
		{
			return base.ReadByte();
		}
		EnsureOpen();
		byte[] array = new byte[1];
		// Zero bytes read means end of stream, reported as -1.
		if (Read(array) == 0)
		{
			return -1;
		}
		return array[0];
	}

	public override long Seek(long offset, SeekMode origin)
	{
		if (buffers.Count == 1)
		{
			return base.Seek(offset, origin);
		}
		EnsureOpen();
		// Any other origin leaves the position unchanged but still returns it.
		switch (origin)
		{
		case SeekMode.Begin:
			SetPosition(offset);
			break;
		case SeekMode.Current:
			SetPosition(GetPosition() + offset);
			break;
		case SeekMode.End:
			SetPosition(GetLength() + offset);
			break;
		}
		return GetPosition();
	}

	public override void SeekBegin()
	{
		if (buffers.Count == 1)
		{
			base.SeekBegin();
		}
		else
		{
			Seek(0L, SeekMode.Begin);
		}
	}

	public override void Write(byte[] buffer, int offset, int length)
	{
		if (buffers.Count == 1)
		{
			base.Write(buffer, offset, length);
			return;
		}
		int num = (int)GetPosition();
		int end = num + length;
		// Writing past the end grows the last segment first, so the lookup below always finds a
		// segment for end.
		if (end > GetLength())
		{
			SetLength(end);
		}
		int num2 = FindBufferAt(num, out var ret);
		int num3 = FindBufferAt(end, out ret);
		int num4 = num - buffers[num2].Start();
		int num5 = buffers[num2].Window().Offset() + num4;
		int num6 = end - num;
		int num7 = 0;
		for (int i = num2; i <= num3; i++)
		{
			ret = buffers[i];
			ByteSource val = ret.Window().Source();
			num5 = ((i == num2) ? num5 : ret.Window().Offset());
			num = ((i == num2) ? num : ret.Start());
			val.SetPosition(num5);
			int num8 = Math.Min(ret.End() - num, num6);
			// The requested count, not a returned one, advances the offsets.
			val.Write(buffer, offset + num7, num8);
			num7 += num8;
			num6 -= num8;
		}
		SetPosition(GetPosition() + num7);
	}

	public override void CopyFrom(Stream target, int bufferSize, long count)
	{
		if (buffers.Count == 1)
		{
			base.CopyFrom(target, bufferSize, count);
			return;
		}
		EnsureOpen();
		if (target == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405839146));
		}
		// Refuses a target that backs any segment's source.
		foreach (Segment buffer in buffers)
		{
			if ((object)target == (object)buffer.Window().Source().GetBaseStream())
			{
				throw new DataException3(ResourceStrings.GetString(-1405846619));
			}
		}
		if (bufferSize <= 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405839139), ResourceStrings.GetString(-1405839136));
		}
		PrepareTarget(target);
		// The chunk is no larger than count; copying stops once count bytes are written or a read
		// returns nothing.
		byte[] chunk = new byte[Math.Min((long)bufferSize, count)];
		int read;
		while (count > 0L && (read = Read(chunk, 0, (int)Math.Min((long)chunk.Length, count))) > 0)
		{
			target.Write(chunk, 0, read);
			count -= read;
		}
	}

	protected override void Dispose()
	{
		try
		{
			// base.Dispose runs even if releasing owned sources throws.
			DisposeOwned();
		}
		finally
		{
			base.Dispose();
		}
	}

	protected override void DisposeOwned()
	{
		// Under the lock, each owned source still open is disposed, then the list is set to null
		// so a later call skips it.
		AcquireLock();
		try
		{
			if (streams != null)
			{
				foreach (ByteSource stream in streams)
				{
					if (!stream.IsClosed())
					{
						stream.Dispose();
					}
				}
			}
			streams = null;
		}
		finally
		{
			ReleaseLock();
		}
	}

	/// <summary>
	/// Linear scan returning the index of the first segment whose Start to End range, inclusive at
	/// both ends, holds start, or -1 with ret null. A boundary position such as 40, between 0 to 40
	/// and 40 to 60, resolves to the earlier segment.
	/// </summary>
	private int FindBufferAt(int start, out Segment ret)
	{
		ret = null;
		int result = -1;
		for (int i = 0; i < buffers.Count; i++)
		{
			Segment bufferWithRange = buffers[i];
			if (start >= bufferWithRange.Start() && start <= bufferWithRange.End())
			{
				ret = bufferWithRange;
				result = i;
				break;
			}
		}
		return result;
	}
}
