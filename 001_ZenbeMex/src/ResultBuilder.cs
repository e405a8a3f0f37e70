/*
 * Produces a copy of a record stream that keeps its header, plus only the records at or below a
 * level limit and any end records. Build is the only entry point. It copies the header, and lets
 * the FieldBuffer, which receives this builder as its IEnabled, read all records. It then copies
 * the still-current record once more and patches the size fields in the copied header.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class ResultBuilder : IEnabled, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stream mSource;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BinaryInput mReader;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly FieldBuffer mBuffer;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int mLimit;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MemoryStream mOutput;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BinaryWriter mWriter;
	private ResultBuilder(GeometryBounds bounds, int limit)
	{
		mSource = bounds.GetStream();
		mBuffer = new FieldBuffer(bounds, this);
		mReader = mBuffer.GetReader();
		mLimit = limit;
		mOutput = new MemoryStream();
		mWriter = new BinaryWriter(mOutput);
	}
	public void Dispose()
	{
		if (mOutput != null)
		{
			mOutput.Dispose();
			mOutput = null;
		}
	}
	public static byte[] Build(GeometryBounds bounds, int limit)
	{
		ResultBuilder builder = new ResultBuilder(bounds, limit);
		try
		{
			builder.CopyHeader();
			builder.mBuffer.ReadAll();
			builder.CopyLastRecord();
			builder.PatchHeader();
			return builder.mOutput.ToArray();
		}
		finally
		{
			builder.Dispose();
		}
	}
	private void CopyHeader()
	{
		// The header size is the 32-bit value at byte 4, and copying restarts at byte 0, so those
		// bytes are part of the header.
		mSource.Position = 4;
		int headerSize = mReader.ReadInt32();
		mSource.Position = 0;
		byte[] header = mReader.ReadBytes(headerSize);
		mWriter.Write(header);
	}
	private void CopyLastRecord()
	{
		CopyCurrentRecord();
	}
	private void PatchHeader()
	{
		// Example: 1000 output bytes and limit 3 write 1000 at byte 48 and 5 at byte 52.
		uint size = (uint) mOutput.Position;
		mOutput.Position = 48;
		mWriter.Write(size);
		mWriter.Write(mLimit + 2);
	}
	bool IEnabled.ProcessNext()
	{
		// Records deeper than mLimit are dropped unless they are end records; the method returns
		// true either way.
		if (mBuffer.GetCurrentRecord().GetLevel() > mLimit && mBuffer.GetCurrentRecord().GetRecordType() != BuiltinStyleCode.EndRecord)
		{
			return true;
		}
		CopyCurrentRecord();
		return true;
	}
	private void CopyCurrentRecord()
	{
		// Positions the source at the record's offset before reading its size in bytes.
		mSource.Position = mBuffer.GetCurrentRecord().GetOffset();
		byte[] data = mBuffer.GetReader().ReadBytes((int) mBuffer.GetCurrentRecord().GetSize());
		mOutput.Write(data, 0, data.Length);
	}
}
