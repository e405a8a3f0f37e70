/*
 * Orders cell ranges by bhlw, then by bhly. Ranges are read from MergeArea.bhjo when mode is 1 and
 * taken as CellRange6 objects otherwise; ranges equal in both fields compare as 0.
 */
using System.Collections;
using System.Diagnostics;
namespace Aspose.Cells.GridDesktop
{
	internal sealed class PairComparer : IComparer
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int mode;
		internal PairComparer(int mode)
		{
			this.mode = mode;
		}
		public int Compare(object x, object y)
		{
			CellRange6 first = ((mode == 1) ? ((MergeArea)x).bhjo : ((CellRange6)x));
			CellRange6 second = ((mode == 1) ? ((MergeArea)y).bhjo : ((CellRange6)y));
			if (first.bhlw > second.bhlw)
			{
				return 1;
			}
			if (first.bhlw < second.bhlw)
			{
				return -1;
			}
			if (first.bhly > second.bhly)
			{
				return 1;
			}
			if (first.bhly < second.bhly)
			{
				return -1;
			}
			return 0;
		}
	}
}
