/*
 * Keeps a list of groups, each a list of index pairs. FindGroup scans the groups in order and
 * returns the position of the first one holding a pair that matches both values, or -1.
 */
using System.Collections.Generic;

namespace Aspose.Cells.GridDesktop
{
	sealed class GroupIndex
	{
		internal System.Collections.Generic.List<System.Collections.Generic.List<IndexPair>> Groups;
		internal GroupIndex()
		{
			Groups = new System.Collections.Generic.List<System.Collections.Generic.List<IndexPair>>();
		}
		internal int FindGroup(int first, int second)
		{
			for (int i = 0; i < Groups.Count; i++)
			{
				foreach (IndexPair pair in Groups[i])
				{
					if (pair.First == first && pair.Second == second)
					{
						return i;
					}
				}
			}
			return -1;
		}
	}
}
