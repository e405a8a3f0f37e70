/*
 * Stores a count, an offset array and an ExtraRecord array through paired getters and setters.
 */
using System;

internal sealed class TableRecord : StateBase
{
	private UInt16 numberOfScans;
	private UInt16[] scansOffset;
	private ExtraRecord[] scans;

	internal TableRecord(StateBase source)
		: base(source)
	{
	}

	internal UInt16 Weight()
	{
		return numberOfScans;
	}

	internal void Weight(UInt16 value)
	{
		numberOfScans = value;
	}

	internal UInt16[] Codes()
	{
		return scansOffset;
	}

	internal void Codes(UInt16[] value)
	{
		scansOffset = value;
	}

	internal ExtraRecord[] Entries()
	{
		return scans;
	}

	internal void Entries(ExtraRecord[] value)
	{
		scans = value;
	}
}
