/*
 * Wraps an output stream so that each write passes through a Codebook engine, which deflates or
 * inflates it, before reaching the wrapped stream. Write hands the caller's buffer to the engine
 * as input. It then runs the engine into the shared 4096-byte OutputBuffer and copies each filled
 * portion to BaseStream, repeating until the input is used up. FinishCompression drains the
 * remaining output with mode 4 and then flushes. ReleaseEngine resolves and ends the engine and
 * clears the field. Reading, seeking, Length and Position all throw NotSupportedException.
 */
using System;
using System.IO;
using System.Diagnostics;


internal partial class CompressionStream : Stream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Codebook Engine;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int CompressionLevel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool IsCompressing;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected System.IO.Stream BaseStream;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool IsClosed;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected byte[] OutputBuffer = new byte[4096];
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected byte[] SingleByteBuffer = new byte[1];

	#region Construction

	/// <summary>
	/// A null codec is replaced by a new Codebook, and a codec with neither Adler32 nor Crc32 set
	/// is initialised for deflate. The stream compresses only when Adler32 is still null after that
	/// setup.
	/// </summary>
	public CompressionStream(Stream stream, Codebook codec)
	{
		if (codec == null)
			codec = new Codebook();
		if (codec.Adler32 == null && codec.Crc32 == null)
			codec.InitializeDeflate();
		BaseStream = stream;
		IsCompressing = codec.Adler32 == null;
		Engine = codec;
	}

	/// <summary>
	/// Always compresses, using an engine built here with the given level and noWrap settings.
	/// </summary>
	public CompressionStream(Stream stream, int level, bool noWrap)
	{
		BaseStream = stream;
		IsCompressing = true;
		Engine = new Codebook();
		Engine.InitializeDeflate(level, noWrap);
	}
	/// <summary>
	/// Returns a new Codebook that has already been initialised for inflate with the given flag.
	/// </summary>
	private static Codebook CreateCodec(bool flag)
	{
		Codebook codec = new Codebook();
		codec.InitializeInflate(flag);
		return codec;
	}
	#endregion

	#region CanRead Property
	public sealed override bool CanRead
	{
		get { return false; }
	}
	#endregion

	#region CanSeek Property
	public sealed override bool CanSeek
	{
		get { return false; }
	}
	#endregion

	#region CanWrite Property
	public sealed override bool CanWrite
	{
		get { return !IsClosed; }
	}
	#endregion

	#region Close()
	/// <summary>
	/// If IsClosed is already set, the method returns at once; otherwise ShutdownStream runs before
	/// the base Close.
	/// </summary>
	public override void Close()
	{
		if (this.IsClosed)
			return;
		this.ShutdownStream();
		base.Close();
	}
	#endregion

	#region ReleaseEngine()
	/// <summary>
	/// Engine is set to null at the end, so a second call does nothing. Write, FinishCompression,
	/// GetTotalInput and GetTotalOutput all need a non-null Engine.
	/// </summary>
	public virtual void ReleaseEngine()
	{
		if (Engine == null)
			return;
		// Make sure we have any remaining stuff in our available buffer flushed out
		if (this.IsCompressing)
		{
			Engine.ResolveOutput();
		}
		else
		{
			Engine.ResolveInput();
		}
		this.Engine.End();

		Engine = null;
	}
	#endregion

	#region FinishCompression()
	/// <summary>
	/// Each pass resets the output window to the whole buffer and accepts only return codes 0 and
	/// 1. It loops while input remains or while the buffer came back completely full, because a
	/// full buffer may mean more output is pending. For example, 10000 pending bytes are written in
	/// passes of 4096, 4096 and 1808.
	/// </summary>
	public virtual void FinishCompression()
	{
		do
		{
			this.Engine.NextOut = this.OutputBuffer;
			this.Engine.NextOutIndex = 0;
			this.Engine.AvailableBytesOut = OutputBuffer.Length;
			int rc = (IsCompressing) ? this.Engine.Deflate(4) : this.Engine.Inflate(4);
			if (rc != 1 && rc != 0)
				throw new System.IO.IOException((IsCompressing ? "de" : "in") + "flating: " + Engine.Message);
			// The number of bytes produced is the buffer length minus the space the engine left
			// unused.
			int i = OutputBuffer.Length - Engine.AvailableBytesOut;
			if (i > 0)
				BaseStream.Write(OutputBuffer, 0, i);
		}
		while (Engine.AvailableBytesIn > 0 || Engine.AvailableBytesOut == 0);
		Flush();
	}
	#endregion

	#region Flush()
	public override void Flush()
	{
		this.BaseStream.Flush();
	}
	#endregion

	#region GetCompressionLevel()
	public virtual int GetCompressionLevel()
	{
		return this.CompressionLevel;
	}
	#endregion

	#region SetCompressionLevel()
	/// <summary>
	/// The stored value is passed as the mode argument to Deflate or Inflate on every Write.
	/// </summary>
	public virtual void SetCompressionLevel(int flushMode)
	{
		this.CompressionLevel = flushMode;
	}
	#endregion

	#region Length
	public sealed override long Length
	{
		get { throw new NotSupportedException(); }
	}
	#endregion

	#region Position Property
	public sealed override long Position
	{
		get { throw new NotSupportedException(); }
		set { throw new NotSupportedException(); }
	}
	#endregion

	#region Read()
	public sealed override int Read(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}
	#endregion

	#region Seek()
	public sealed override long Seek(long offset, System.IO.SeekOrigin origin)
	{
		throw new NotSupportedException();
	}
	#endregion

	#region SetLength()
	public sealed override void SetLength(long value)
	{
		throw new NotSupportedException();
	}
	#endregion

	#region GetTotalInput()
	public virtual long GetTotalInput()
	{
		return this.Engine.TotalBytesIn;
	}
	#endregion

	#region GetTotalOutput()
	public virtual long GetTotalOutput()
	{
		return this.Engine.TotalBytesOut;
	}
	#endregion

	#region Write()
	/// <summary>
	/// A zero count returns before the engine is touched. Unlike FinishCompression, only return
	/// code 0 is accepted here.
	/// </summary>
	public override void Write(byte[] buffer, int offset, int count)
	{
		if (count == 0)
			return; // nothing to do

		Engine.NextIn = buffer;
		Engine.NextInIndex = offset;
		Engine.AvailableBytesIn = count;
		do
		{
			this.Engine.NextOut = this.OutputBuffer;
			this.Engine.NextOutIndex = 0;
			this.Engine.AvailableBytesOut = OutputBuffer.Length;
			int rc = (IsCompressing) ? this.Engine.Deflate(CompressionLevel) : this.Engine.Inflate(CompressionLevel);
			if (rc != 0)
				throw new System.IO.IOException((IsCompressing ? "de" : "in") + "flating: " + Engine.Message);
			// This may write zero bytes when the engine consumed input without producing output.
			BaseStream.Write(OutputBuffer, 0, OutputBuffer.Length - Engine.AvailableBytesOut);
		}
		while (Engine.AvailableBytesIn > 0 || Engine.AvailableBytesOut == 0);
	}
	#endregion
	#region WriteByte()
	/// <summary>
	/// Reuses the one-byte field rather than allocating a buffer for each call.
	/// </summary>
	public override void WriteByte(byte b)
	{
		this.SingleByteBuffer[0] = b;
		this.Write(this.SingleByteBuffer, 0, 1);
	}
	#endregion
}
