/*
 * Enumerates the children collection lazily. GetFactories yields only the children that are
 * BlockFactory instances, while GetBlocks yields every child. In both, the using block disposes
 * the enumerator when iteration finishes or is abandoned.
 */
using System.Collections.Generic;

[CodecAttribute(MarkerKind.Class)]
internal sealed partial class GroupLayer : MultiFrameImage, Wx, hx, IReadinessCheck
{
    internal IEnumerable<BlockFactory> GetFactories()
    {
        using (var enumerator = this.children.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current as BlockFactory;
                if (item == null) continue;
                yield return item;
            }
        }
    }

    internal IEnumerable<Block> GetBlocks()
    {
        using (var enumerator = this.children.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                yield return item;
            }
        }
    }
}
