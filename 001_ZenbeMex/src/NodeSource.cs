/*
 * Enumerator constructor takes the owner's GetNodes result once, when it is created.
 */
using System.Collections;

internal sealed partial class NodeSource
{
	private sealed partial class NodeEnumerable : IEnumerable
	{
		internal sealed partial class NodeEnumerator : IEnumerator
		{
			internal NodeEnumerator(NodeSource owner)
			{
				this.nodes = owner.GetNodes();
			}
		}
	}
}
