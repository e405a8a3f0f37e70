/*
 * Wraps an id and three native addresses, and casts each address to a typed struct pointer when
 * asked. The constructor dereferences the header address at once, so that address must be non-zero
 * and point to a valid record.
 */
using System;

internal sealed class NativeRecord2
{
	public int id;

	public nint frameHandle;

	public nint headerHandle;

	public nint entryHandle;

	public NativeHeaderRecord header;

	public unsafe NativeRecord2(int recordId, nint frame, nint entry, nint headerRecord)
	{
		id = recordId;
		frameHandle = frame;
		entryHandle = entry;
		headerHandle = headerRecord;
		header = (*GetHeaderRecord()).StatHeader;
	}

	public unsafe NativeSettings* GetFrameRecord()
	{
		return (NativeSettings*)(nint)frameHandle;
	}

	public unsafe NativeStatRecord* GetHeaderRecord()
	{
		return (NativeStatRecord*)(nint)headerHandle;
	}

	public unsafe FiveIntRecord* GetEntryRecord()
	{
		return (FiveIntRecord*)(nint)entryHandle;
	}

	public unsafe int ReadCount()
	{
		// This check guards only ReadCount. The fields are public and mutable, so headerHandle can
		// be zero here even though construction succeeded.
		if (headerHandle == 0)
		{
			throw new InvalidOperationException();
		}
		return (*GetHeaderRecord()).StatOne;
	}
}
