/*
 * Presents a window of another stream with its own position. Before each read or write, the base
 * stream is moved to that position. Reads stop at Length, while writes do not.
 */
using System;
using System.IO;

internal sealed class SliceStream : Stream {
	
	private readonly long length;
	
	private readonly Stream baseStream;
	
	private long position;
	
	public SliceStream(Stream stream, long offset, long count) {
		// Length is an absolute end in the base stream, and positions are absolute too, not
		// relative to the window. With the base at 10, a count of 20 gives Length 30, capped at
		// the base stream's length.
		long end = System.Math.Min(stream.Length, (count + stream.Position));
		this.length = end;
		this.Position = offset;
		this.baseStream = stream;
	}
	
	public override bool CanRead {
		get {
			return this.baseStream.CanRead;
		}
	}
	
	public override bool CanSeek {
		get {
			return this.baseStream.CanSeek;
		}
	}
	
	public override bool CanWrite {
		get {
			return this.baseStream.CanWrite;
		}
	}
	
	public override long Length {
		get {
			return this.length;
		}
	}
	
	public override long Position {
		get {
			return this.position;
		}
		set {
			this.position = value;
		}
	}
	
	public override void Flush() {
		this.baseStream.Flush();
	}
	
	public override long Seek(long offset, SeekOrigin origin) {
		switch (origin) {
			case SeekOrigin.Begin:
				this.Position = offset;
				break;
			case SeekOrigin.Current:
				this.Position = (this.Position + offset);
				break;
			case SeekOrigin.End:
				// End-relative seeks use the absolute Length.
				this.Position = (this.Length + offset);
				break;
			default:
				throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522915651));
		}
		return this.Position;
	}
	
	public override void SetLength(long value) {
		throw new System.NotSupportedException();
	}
	
	public override int Read(byte[] buffer, int offset, int count) {
		if ((this.baseStream.Position != this.Position)) {
			this.baseStream.Position = this.Position;
		}
		// A Position at or past Length yields 0 bytes, and counts are clipped to what remains
		// before Length.
		int available = ((int)(System.Math.Max(0L,
			System.Math.Min((long)count, (this.Length - this.Position)))));
		int read = this.baseStream.Read(buffer, offset, available);
		this.Position = (this.Position + read);
		return read;
	}
	
	public override void Write(byte[] buffer, int offset, int count) {
		if ((this.baseStream.Position != this.Position)) {
			this.baseStream.Position = this.Position;
		}
		// Writes are not limited by Length, and Position advances by the full count.
		this.baseStream.Write(buffer, offset, count);
		this.Position = (this.Position + count);
	}
}
