/*
 * Reassembles a payload that is split across escape records of a metafile image. The reader passes
 * itself to MetafileRecordIterator as that iterator's IAvailability implementation. Each accepted
 * record appends one chunk to a memory buffer and updates a completeness flag. ExtractBytes
 * returns the buffer only when it is complete and non-empty, and it disposes the buffer
 * afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Collects the data that is embedded in escape records of a metafile.
/// </summary>
internal sealed class HeaderStreamReader : IAvailability, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool mIsComplete;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int mChunkCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly MetafileRecordIterator mRecords;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MemoryStream mBuffer = new MemoryStream();

	private HeaderStreamReader(PageImageInfo image)
	{
		mRecords = new MetafileRecordIterator(image, this);
	}

	/// <summary>
	/// Setting the buffer to null makes repeated Dispose calls harmless.
	/// </summary>
	public void Dispose()
	{
		if (mBuffer != null)
		{
			mBuffer.Dispose();
			mBuffer = null;
		}
	}

	/// <summary>
	/// Returns the embedded data, or null when it is missing or incomplete.
	/// </summary>
	public static byte[] ExtractBytes(PageImageInfo image)
	{
		HeaderStreamReader reader = new HeaderStreamReader(image);
		try
		{
			reader.mRecords.ReadRecords();
			byte[] bytes = reader.mBuffer.ToArray();
			if (reader.mIsComplete && bytes.Length != 0)
				return bytes;
			return null;
		}
		finally
		{
			reader.Dispose();
		}
	}

	bool IAvailability.IsAvailable()
	{
		// A record is rejected without touching the buffer if it is not an escape, lacks the
		// expected function value, or has a different signature, comment type or version.
		if (GetRecord().GetKind() != RecordKind2.Escape)
			return false;

		if (GetReader().ReadInt16() != 15)
			return false;

		GetReader().ReadUInt16();
		int signature = GetReader().ReadInt32();
		int commentType = GetReader().ReadInt32();
		int version = GetReader().ReadInt32();
		if (signature != 1128680791 || commentType != 1 || version != 65536)
			return false;

		GetReader().ReadUInt16();
		GetReader().ReadInt32();
		int recordCount = GetReader().ReadInt32();
		int chunkSize = GetReader().ReadInt32();
		int remainingBytes = GetReader().ReadInt32();
		int totalSize = GetReader().ReadInt32();
		byte[] chunk = GetReader().ReadBytes(chunkSize);
		mBuffer.Write(chunk, 0, chunk.Length);
		mChunkCount++;
		// The data counts as complete only when the byte total, a zero remaining count and the
		// chunk count all agree. For example, a totalSize of 1000 sent as chunks of 600 and 400
		// with recordCount 2 is complete after the second chunk.
		mIsComplete = totalSize == mBuffer.Length && remainingBytes == 0 && recordCount == mChunkCount;
		// Returns true while the buffer is shorter than the announced total: 600 < 1000 after the
		// first chunk, and false after the second.
		return mBuffer.Length < totalSize;
	}

	private RecordReader3 GetRecord()
	{
		return mRecords.CurrentRecord();
	}

	private StreamReader3 GetReader()
	{
		return mRecords.Reader();
	}
}
