/*
 * Enumerator constructor stores the owner's GetBlocks result, read once when the enumerator is
 * created.
 */
using System.Collections;

internal sealed partial class BlockSource
{
	private sealed partial class BlockEnumerable : IEnumerable
	{
		internal sealed partial class BlockEnumerator : IEnumerator
		{
			internal BlockEnumerator(BlockSource owner)
			{
				this.blocks = owner.GetBlocks();
			}
		}
	}
}
