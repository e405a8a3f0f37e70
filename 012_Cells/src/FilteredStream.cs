using System;
using System.IO;
using System.Diagnostics;

/// <summary> A Stream wrapper, mainly useful as a superclass for filtered implementations.</summary>
internal sealed class FilteredStream
	: Stream
{
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	protected readonly Stream InnerStream;
	
	/// <summary>
	/// The stream is stored as given; a null stream fails on the first member used, not here.
	/// </summary>
	[Obsolete ("Use Org.BouncyCastle.Utilities.IO.FilterStream")]
	public FilteredStream(Stream stream)
	{
		this.InnerStream = stream;
	}
	
	public override bool CanRead
	{
		get { return InnerStream.CanRead; }
	}
	
	public override bool CanSeek
	{
		get { return InnerStream.CanSeek; }
	}
	
	public override bool CanWrite
	{
		get { return InnerStream.CanWrite; }
	}
	
	public override long Length
	{
		get { return InnerStream.Length; }
	}
	
	public override long Position
	{
		get { return InnerStream.Position; }
		set { InnerStream.Position = value; }
	}
	
	/// <summary>
	/// The inner stream is handed to StreamUtil.CloseStream before the base close runs; every other
	/// member forwards straight to the inner stream.
	/// </summary>
	public override void Close()
	{
		StreamUtil.CloseStream(this.InnerStream);
		base.Close();
	}
	
	public override void Flush()
	{
		InnerStream.Flush();
	}
	
	public override long Seek(long offset, SeekOrigin origin)
	{
		return InnerStream.Seek(offset, origin);
	}
	
	public override void SetLength(long value)
	{
		InnerStream.SetLength(value);
	}
	
	public override int Read(byte[] buffer, int offset, int count)
	{
		return InnerStream.Read(buffer, offset, count);
	}
	
	public override int ReadByte()
	{
		return InnerStream.ReadByte();
	}
	
	public override void Write(byte[] buffer, int offset, int count)
	{
		InnerStream.Write(buffer, offset, count);
	}
	
	public override void WriteByte(byte value)
	{
		InnerStream.WriteByte(value);
	}
}
