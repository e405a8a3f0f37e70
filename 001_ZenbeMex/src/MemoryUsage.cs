/*
 * Holds before and after counters for a conversion run, written by XmlSerializer, and derives
 * differences from them.
 */
using System.Xml.Serialization;

internal sealed class MemoryUsage
{
	public MemoryUsage()
	{
	}

	[XmlAttribute("MemBefore")]
	public long Before
	{
		get { return mStart; }
		set { mStart = value; }
	}

	public long ConvertStart
	{
		get { return mConvertStart; }
		set { mConvertStart = value; }
	}

	public long ConvertEnd
	{
		get { return mConvertEnd; }
		set { mConvertEnd = value; }
	}

	[XmlAttribute("MemUsed")]
	public long Used
	{
		get 
		{
			// A nonzero ConvertEnd counts as the final reading; with Before 100 and ConvertStart
			// 150 the result is 50, and ConvertEnd 180 makes it 80.
			if (ConvertEnd != 0)
				return ConvertEnd - Before;

			return ConvertStart - Before;
		}
		// The empty setter lets XmlSerializer, which needs a public setter, include this computed
		// value; anything assigned is discarded.
		set { }
	}

	public int BoldInEachSection
	{
		get { return mBoldInEachSection; }
		set { mBoldInEachSection = value; }
	}

	public int BoldInEachSectionAverage
	{
		// After minus before, so 3 and 7 give 4; the other Average properties follow the same
		// pattern.
		get { return BoldInEachSectionAfter - BoldInEachSection; }
		set { }
	}

	public int BoldInEachSectionAfter
	{
		get { return mBoldInEachSectionAfter; }
		set { mBoldInEachSectionAfter = value; }
	}

	public int LineHeightSizeUsed
	{
		// This property reads the before counter, paired with LineHeightSizeUsedAfter.
		get { return mLineHeightSizeBefore; }
		set { mLineHeightSizeBefore = value; }
	}

	public int LineHeightSizeUsedAfter
	{
		get { return mLineHeightSizeAfter; }
		set { mLineHeightSizeAfter = value; }
	}

	public int LineHeightSizeUsedAverage
	{
		get { return LineHeightSizeUsedAfter - LineHeightSizeUsed; }
		set { }
	}

	public int LineIndentSizeUsed
	{
		get { return mLineIndentSizeBefore; }
		set { mLineIndentSizeBefore = value; }
	}

	public int LineIndentSizeUsedAfter
	{
		get { return mLineIndentSizeAfter; }
		set { mLineIndentSizeAfter = value; }
	}

	public int LineIndentSizeUsedAverage
	{
		get { return LineIndentSizeUsedAfter - LineIndentSizeUsed; }
		set { }
	}

	long mStart;
	long mConvertStart;
	long mConvertEnd;
	int mBoldInEachSection;
	int mBoldInEachSectionAfter;
	int mLineHeightSizeBefore;
	int mLineHeightSizeAfter;
	int mLineIndentSizeBefore;
	int mLineIndentSizeAfter;
}
