/*
 * Enumerator constructor reads the owner's groups through GetGroups once, when it is created.
 */
using System.Collections;

internal sealed partial class GroupSource
{
	private sealed partial class GroupEnumerable : IEnumerable
	{
		internal sealed partial class GroupEnumerator : IEnumerator
		{
			internal GroupEnumerator(GroupSource owner)
			{
				this.groups = owner.GetGroups();
			}
		}
	}
}
