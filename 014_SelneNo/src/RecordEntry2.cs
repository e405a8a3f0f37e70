/*
 * Holds six unsigned 16-bit values behind paired get and set methods and renders all six as one
 * labelled text line through ToString; nothing checks the values, so any ushort from 0 to 65535 is
 * stored as given.
 */
using System;

internal sealed class RecordEntry2
{
	/// <summary>
	/// Each field starts at zero until set, and each setter overwrites only its own field.
	/// </summary>
	private ushort segmentOne, segmentTwo, segmentThree, segmentFour, segmentFive, segmentSix;

	public ushort GetSegmentOne()
	{
		return segmentOne;
	}

	public void SetSegmentOne(ushort value)
	{
		segmentOne = value;
	}
	public ushort GetSegmentTwo()
	{
		return segmentTwo;
	}

	public void SetSegmentTwo(ushort value)
	{
		segmentTwo = value;
	}
	public ushort GetSegmentThree()
	{
		return segmentThree;
	}

	public void SetSegmentThree(ushort value)
	{
		segmentThree = value;
	}
	public ushort GetSegmentFour()
	{
		return segmentFour;
	}

	public void SetSegmentFour(ushort value)
	{
		segmentFour = value;
	}
	public ushort GetSegmentFive()
	{
		return segmentFive;
	}

	public void SetSegmentFive(ushort value)
	{
		segmentFive = value;
	}
	public ushort GetSegmentSix()
	{
		return segmentSix;
	}

	public void SetSegmentSix(ushort value)
	{
		segmentSix = value;
	}

	public override string ToString()
	{
		// Placeholders {0} to {5} take segments one to six in order; the last three labels have no
		// separator before their value, so segmentFour = 3 prints as without_error3.
		return String.Format("résult.success\t{0} résult.error_code\t{1} résult.error_line\t{2}without_error{3}with_error{4}all_file{5}", GetSegmentOne(), GetSegmentTwo(), GetSegmentThree(), GetSegmentFour(), GetSegmentFive(), GetSegmentSix());
	}
}
