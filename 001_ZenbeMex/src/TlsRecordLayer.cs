/*
 * Runs a record layer over an input and an output stream. Each record is a 5-byte header, with the
 * type at byte 0, the version from byte 1 and the body length from byte 3, followed by the body.
 * Incoming records are checked for type and length, passed through the read cipher state with the
 * next read sequence number, and handed to the handler. Outgoing data goes through the write state
 * and is written with a filled-in header. A new cipher state is staged as pending, activated
 * separately for reading and writing, and cleared only after both sides use it.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;

internal sealed partial class TlsRecordLayer
{
	internal TlsRecordLayer(DictionaryFactory d, Stream e, Stream x)
	{
		this.handler = d;
		this.input = e;
		this.output = x;
	}

	internal int GetMaxFragmentSize()
	{
		return this.maxFragmentSize;
	}

	internal void SetMaxFragmentSize(int d)
	{
		this.maxFragmentSize = d;
		// The read limit comes from the read state and the fragment size, so it is recomputed here
		// and whenever a new read state is installed.
		this.readLimit = this.readState.aocx(d);
	}

	internal void SetEncryptionContext(CharacterClass d)
	{
		this.protocolVersion = d;
	}

	internal void SetAllowChangeCipherSpec(bool d)
	{
		this.allowChangeCipherSpec = d;
	}

	internal void SetPendingState(CipherState d)
	{
		this.pendingState = d;
	}

	internal void ActivatePendingState()
	{
		if (this.pendingState == null)
		{
			throw new ErrorCodeException(10, StringTable.cgza(1246212424));
		}
		this.ActivateState(false);
	}

	/// <summary>
	/// When d is true, the pending state waits as the deferred read state until the next type-23
	/// record header is read. Otherwise it becomes the read state at once. The call throws if
	/// nothing is pending or if a deferred state is already waiting.
	/// </summary>
	internal void ActivateState(bool d)
	{
		if (this.pendingState == null)
		{
			throw new ErrorCodeException(80);
		}
		if (this.deferredReadState != null)
		{
			throw new ErrorCodeException(80);
		}
		if (d)
		{
			this.deferredReadState = this.pendingState;
			return;
		}
		this.readState = this.pendingState;
		this.readLimit = this.readState.aocx(this.maxFragmentSize);
		this.readSequence.dovt();
	}

	internal void StagePendingWrite()
	{
		if (this.pendingState == null)
		{
			throw new ErrorCodeException(80);
		}
		this.writeState = this.pendingState;
		this.writeSequence.dovt();
	}

	/// <summary>
	/// The pending state can be dropped only once the read and write states both refer to it;
	/// otherwise the call throws code 40.
	/// </summary>
	internal void ClearPendingState()
	{
		if (this.readState != this.pendingState || this.writeState != this.pendingState)
		{
			throw new ErrorCodeException(40);
		}
		this.pendingState = null;
	}

	internal bool IsWriteSequenceExhausted()
	{
		return this.writeSequence.dovs() >= 1048576L;
	}

	internal void ResetReadSequence()
	{
		this.readState.aocx();
		this.readSequence.dovt();
	}

	internal void ResetWriteSequence()
	{
		this.writeState.aocy();
		this.writeSequence.dovt();
	}

	internal Offset2D GetReadRecordSpan(byte[] d)
	{
		// Reading the type here can already install a deferred read state.
		short type = this.ReadContentType(d, 0);
		int length = BigEndianWriter.eoqz(d, 3);
		TlsRecordLayer.CheckLength(length, this.readLimit, 22);
		int recordLength = 5 + length;
		int plaintextLength = 0;
		// A plaintext size is estimated only for type 23 when the handler allows it, and it is
		// clamped to [0, maxFragmentSize]. For example, body 1000 with a limit of 984 gives (1005,
		// 984); other types give plaintext 0.
		if (23 == type && this.handler.csqu())
		{
			CipherState state = this.readState;
			ExtendedCipherState extendedState = state as ExtendedCipherState;
			int limit;
			if (extendedState != null)
			{
				limit = extendedState.aocz(length);
			}
			else
			{
				limit = state.aocy(length);
			}
			plaintextLength = Math.Max(0, Math.Min(this.maxFragmentSize, limit));
		}
		return new Offset2D(recordLength, plaintextLength);
	}

	internal Offset2D GetWriteRecordSpan(int d)
	{
		// With the default cap, a request of 20000 gives 16384 and a negative request gives 0.
		int num = Math.Max(0, Math.Min(this.maxFragmentSize, d));
		return new Offset2D(this.GetWriteRecordLength(num), num);
	}

	internal int GetWriteRecordLength(int d)
	{
		return 5 + this.writeState.aocx(d, this.maxFragmentSize);
	}

	internal bool TryProcessRecord(byte[] d, int e, int x)
	{
		// Only a whole record is accepted. For example, a header length of 100 needs x to be
		// exactly 105, and anything else returns false before the type is read.
		if (x < 5)
		{
			return false;
		}
		int length = BigEndianWriter.eoqz(d, e + 3);
		if (x != 5 + length)
		{
			return false;
		}
		short type = this.ReadContentType(d, e);
		CharacterClass version = BigEndianWriter.eore(d, e + 1);
		TlsRecordLayer.CheckLength(length, this.readLimit, 22);
		// A type-20 record is only checked and consumed when allowed; it is never passed to the
		// cipher state or the handler.
		if (this.allowChangeCipherSpec && 20 == type)
		{
			TlsRecordLayer.CheckChangeCipherSpec(d, e + 5, length);
			return true;
		}
		ByteSegment3 segment = this.DecryptRecord(type, version, d, e + 5, length);
		this.handler.cspz(segment.Tag, segment.Data, segment.Offset, segment.Length);
		return true;
	}

	internal bool ProcessIncomingRecord()
	{
		if (!this.headerBuffer.dovo(this.input))
		{
			return false;
		}
		int length;
		ByteSegment3 segment;
		short type = this.ReadContentType(this.headerBuffer.Buffer, 0);
		CharacterClass version = BigEndianWriter.eore(this.headerBuffer.Buffer, 1);
		length = BigEndianWriter.eoqz(this.headerBuffer.Buffer, 3);
		TlsRecordLayer.CheckLength(length, this.readLimit, 22);
		// The length is checked before the body is read, so an oversized record fails without
		// reading its body.
		this.headerBuffer.dovp(this.input, length);
		try
		{
			if (this.allowChangeCipherSpec && 20 == type)
			{
				TlsRecordLayer.CheckChangeCipherSpec(this.headerBuffer.Buffer, 5, length);
				return true;
			}
			segment = this.DecryptRecord(type, version, this.headerBuffer.Buffer, 5, length);
		}
		finally
		{
			// This runs even when validation or the cipher state throws.
			this.headerBuffer.dovo();
		}
		this.handler.cspz(segment.Tag, segment.Data, segment.Offset, segment.Length);
		return true;
	}

	internal ByteSegment3 DecryptRecord(short d, CharacterClass e, byte[] x, int y, int @as)
	{
		long arg = this.readSequence.dovt(10);
		ByteSegment3 segment = this.readState.aocx(arg, d, e, x, y, @as);
		TlsRecordLayer.CheckLength(segment.Length, this.maxFragmentSize, 22);
		// The check uses the tag returned by the cipher state, not the header type. Only tag 23
		// may be empty.
		if (segment.Length < 1 && segment.Tag != 23)
		{
			throw new ErrorCodeException(47);
		}
		return segment;
	}

	internal void SendRecord(short d, byte[] e, int x, int y)
	{
		// Data is dropped without error until a protocol version has been set.
		if (this.protocolVersion == null)
		{
			return;
		}
		TlsRecordLayer.CheckLength(y, this.maxFragmentSize, 80);
		if (y < 1 && d != 23)
		{
			throw new ErrorCodeException(80);
		}
		long arg = this.writeSequence.dovt(80);
		CharacterClass arg2 = this.protocolVersion;
		// The write state returns the whole record with 5 bytes reserved at the front for the
		// header filled in below; the body length is the block length minus 5.
		RawBlock block = this.writeState.aocx(arg, d, arg2, 5, e, x, y);
		int value = block.Length - 5;
		BigEndianWriter.eoqx(value);
		BigEndianWriter.eoqw(block.deik, block.Data, block.Offset);
		BigEndianWriter.eoqw(arg2, block.Data, block.Offset + 1);
		BigEndianWriter.eoqx(value, block.Data, block.Offset + 3);
		this.output.Write(block.Data, block.Offset, block.Length);
		this.output.Flush();
	}

	/// <summary>
	/// Both streams are disposed even if the first fails. The first IOException is rethrown with
	/// its original stack trace, and a second one is dropped.
	/// </summary>
	internal void Close()
	{
		this.headerBuffer.dovo();
		ExceptionDispatchInfo error = null;
		try
		{
			this.input.Dispose();
		}
		catch (IOException ex)
		{
			error = ExceptionDispatchInfo.Capture(ex);
		}
		try
		{
			this.output.Dispose();
		}
		catch (IOException ex)
		{
			if (error == null)
			{
				error = ExceptionDispatchInfo.Capture(ex);
			}
		}
		if (error != null)
		{
			error.Throw();
		}
	}

	private static void CheckChangeCipherSpec(byte[] d, int e, int x)
	{
		// A valid body is exactly one byte with the value 1.
		if (1 != x || 1 != d[e])
		{
			throw new ErrorCodeException(10, StringTable.cgza(1246212400) + Diagnostics2.atoz(20));
		}
	}

	private short ReadContentType(byte[] d, int e)
	{
		short result = BigEndianWriter.eorb(d, e);
		// The deferred-state switch is checked first, so a type-23 record that triggers it skips
		// the type checks below.
		if (this.deferredReadState != null && result == 23)
		{
			this.readState = this.deferredReadState;
			this.deferredReadState = null;
			this.readLimit = this.readState.aocx(this.maxFragmentSize);
			this.readSequence.dovt();
		}
		else if (this.readState.aodb())
		{
			if (23 != result && (!this.allowChangeCipherSpec || 20 != result))
			{
				throw new ErrorCodeException(10, StringTable.cgza(1246212391) + Diagnostics2.atoz(result));
			}
		}
		else if (result < 20 || result > 22)
		{
			if (result != 23)
			{
				throw new ErrorCodeException(10, StringTable.cgza(1246212356) + Diagnostics2.atoz(result));
			}
			if (!this.handler.csqu())
			{
				throw new ErrorCodeException(10, StringTable.cgza(1246212369) + Diagnostics2.atoz(23));
			}
		}
		return result;
	}

	private static void CheckLength(int d, int e, short x)
	{
		if (d > e)
		{
			throw new ErrorCodeException(x);
		}
	}

	private readonly DictionaryFactory handler;

	private readonly Stream input;

	private readonly Stream output;

	private CipherState pendingState;

	private CipherState deferredReadState;

	private CharacterClass protocolVersion;

	private bool allowChangeCipherSpec;

	private readonly TlsRecordLayer.RecordHeaderBuffer headerBuffer = new TlsRecordLayer.RecordHeaderBuffer();

	private readonly TlsRecordLayer.SequenceCounter readSequence = new TlsRecordLayer.SequenceCounter();

	private readonly TlsRecordLayer.SequenceCounter writeSequence = new TlsRecordLayer.SequenceCounter();

	private CipherState readState = CipherStateFactory.dyhq;

	private CipherState writeState = CipherStateFactory.dyhq;

	/// <summary>
	/// Both plaintext fragments and incoming body lengths are capped at 16384 bytes until
	/// SetMaxFragmentSize changes the cap.
	/// </summary>
	private int maxFragmentSize = 16384;

	private int readLimit = 16384;

	private sealed partial class RecordHeaderBuffer
	{
		internal RecordHeaderBuffer()
		{
			// Buffer starts out as the fixed 5-byte header array.
			this.Buffer = this.header;
			this.Count = 0;
		}

		internal volatile byte[] Buffer;

		internal volatile int Count;

		private readonly byte[] header = new byte[5];
	}

	private sealed partial class SequenceCounter
	{
		public SequenceCounter()
		{
		}

		private long sequence;

		private bool exhausted;
	}
}
