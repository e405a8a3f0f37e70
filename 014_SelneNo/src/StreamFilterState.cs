/*
 * Tracks parsing state around a CMX reader and lets the parser switch to a temporary stream
 * created from a start offset. ApplyFilter builds that stream and a matching reader, and
 * ResetFilter drops them. GetReader and GetStream return the filtered pair only while the state is
 * active and a filter is applied; otherwise they return the originals. The pending, active,
 * completed and locked flags are plain values set by callers and do not change the streams.
 */
using System.IO;

internal sealed class StreamFilterState
{
	private readonly CmxBinaryReader originalReader;

	private readonly Stream originalStream;

	private readonly CmxDocumentBuilder context;

	private readonly CmxParseContext parseContext;

	private Stream localStreamBased;

	private CmxBinaryReader readerBasedOnLocalStream;

	private bool isPending;

	private long lastOffset;

	private bool isActive;

	private bool isCompleted;

	private bool isLocked;

	public CmxBinaryReader GetReader()
	{
		// Both conditions are needed: an applied filter is ignored while the state is inactive,
		// and SetActive(true) without a filter still yields the original reader.
		if (!IsActive() || !HasFilter())
		{
			return originalReader;
		}
		return readerBasedOnLocalStream;
	}

	public Stream GetStream()
	{
		if (!IsActive() || !HasFilter())
		{
			return originalStream;
		}
		return localStreamBased;
	}

	public CmxDocumentBuilder GetContext()
	{
		return context;
	}

	public CmxParseContext GetCache()
	{
		return parseContext;
	}

	public bool IsPending()
	{
		return isPending;
	}

	public void SetPending(bool value)
	{
		isPending = value;
	}

	public long GetPosition()
	{
		return lastOffset;
	}

	private void SetPosition(long value)
	{
		lastOffset = value;
	}

	public bool IsActive()
	{
		return isActive;
	}

	public void SetActive(bool value)
	{
		isActive = value;
	}

	public bool IsCompleted()
	{
		return isCompleted;
	}

	public void SetCompleted(bool value)
	{
		isCompleted = value;
	}

	public bool HasFilter()
	{
		return localStreamBased != null;
	}

	[Serialized]
	public bool Locked
	{
		get
		{
			return isLocked;
		}
		set
		{
			isLocked = value;
		}
	}

	public StreamFilterState(CmxBinaryReader originalReader, CmxDocumentBuilder context)
	{
		this.originalReader = originalReader;
		originalStream = originalReader.BaseStream;
		this.context = context;
		parseContext = new CmxParseContext();
	}

	public void ApplyFilter(Stream offsetBasedStream, long startOffset)
	{
		if (offsetBasedStream == null)
		{
			return;
		}
		// An earlier filter is disposed before the new one replaces it, so only one local stream
		// exists at a time.
		if (localStreamBased != null)
		{
			ResetFilter();
		}
		// The RangeStream is created with -startOffset. The new reader copies data type, unit
		// scale, units and relative flag from the original so values decode the same way. The
		// active flag is left unchanged.
		localStreamBased = new RangeStream(offsetBasedStream, -startOffset);
		readerBasedOnLocalStream = new CmxBinaryReader(localStreamBased);
		readerBasedOnLocalStream.SetDataType(originalReader.GetDataType());
		readerBasedOnLocalStream.SetUnitScale(originalReader.GetUnitScale());
		readerBasedOnLocalStream.SetUnits(originalReader.GetUnits());
		readerBasedOnLocalStream.SetIsRelative(originalReader.GetIsRelative());
		SetPosition(startOffset);
	}

	public void ResetFilter()
	{
		// Clearing the stream makes HasFilter false, so the getters fall back to the original
		// reader and stream even while the state is active.
		readerBasedOnLocalStream = null;
		if (localStreamBased != null)
		{
			localStreamBased.Dispose();
			localStreamBased = null;
		}
	}
}
