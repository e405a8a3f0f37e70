using System.Collections.Generic;

namespace ZenbeMex
{
	// This sorter make the order of saving:
	//	Attributes from high level (section) to low level (run) and
	//	Attributes with low frequency to attributes with high frequency.
	sealed class RdBinarySort : IComparer<BinaryStat1>
	{
		public int Compare(BinaryStat1 x, BinaryStat1 y)
		{
			// Depth outweighs level, which outweighs frequency, only while level stays below 10
			// and frequency below 100.
			int iLevelx = x.GetDepth() * 1000 + x.GetLevel() * 100 + (int) x.GetFreq();
			int iLevely = y.GetDepth() * 1000 + y.GetLevel() * 100 + (int) y.GetFreq();
			return iLevelx - iLevely;
		}
	}
}
