/*
 * Exposes the stored pages two ways: Pages yields each page in order, and Blocks lazily yields
 * only the pages that are BlockInfo, cast to that type.
 */
using System.Collections.Generic;
using System.Linq;

[Category(CategoryKind.Container)]
internal sealed partial class ChunkSequence : ImageSource, IChunkContainer, IVisitor, IValidatable
{
    public IEnumerable<BlockInfo> Blocks
    {
        get
        {
            return (from page in this.pages where page is BlockInfo select (BlockInfo)page);
        }
    }

    public IEnumerable<IPage> Pages => (from page in pages select page);
}
