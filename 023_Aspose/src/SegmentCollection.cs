using System.Collections.Generic;

/// <summary>
/// Holds the items read for a segment of an indexed table.
/// </summary>
sealed class SegmentCollection : IndexReader
{
	/// <summary>
	/// Initializes a new instance of SegmentCollection
	/// </summary>
	/// <param name="iPosition"></param>
	/// <param name="iLength"></param>
	internal SegmentCollection(long iPosition, long iLength)
		: base(iPosition, iLength)
	{
	}

	/// <summary>
	/// Returns the number of items available in this instance
	/// </summary>
	public int GetCount()
	{
		return oPoints.Count;
	}

	/// <summary>
	/// Gets an item
	/// </summary>
	/// <param name="index">the index of the required item in the list</param>
	public ok this[int index]
	{
		get
		{
			// An index out of range throws ArgumentOutOfRangeException.
			return oPoints[index];
		}
	}

	public ok[] GetItems()
	{
		// This returns a copy; changing the array does not alter the segment.
		return oPoints.ToArray();
	}

	/// <summary>
	/// Reads the items of this segment
	/// </summary>
	/// <param name="iReader"></param>
	internal override void iWiFd(DataReader iReader)
	{
		// This read must come before the index list, because fmj is combined with every raw value
		// below.
		iReader.d(fmj);

		List<ushort> rawValues = IndexReader.d(iReader);

		for (int count = 0; count < rawValues.Count; count++)
		{
			// Items keep the order of the raw values.
			oPoints.Add(IndexReader.d<ok>(new ok(fmj, rawValues[count]), iReader));
		}
	}

	/// <summary>
	/// Items of this segment
	/// </summary>
	private List<ok> oPoints = new List<ok>();
}
