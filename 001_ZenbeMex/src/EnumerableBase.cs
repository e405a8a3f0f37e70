/*
 * Enumerator keeps a reference to the abstract collection that created it.
 */
using System.Collections;

internal abstract partial class EnumerableBase : IEnumerable
{
	private sealed partial class BaseEnumerator : IEnumerator
	{
		internal BaseEnumerator(EnumerableBase owner)
		{
			this.owner = owner;
		}
	}
}
