/*
 * Holds, and lets the serializer store, the array of DjvU page elements bound to one page.
 */
using SelneNo.FileFormats.Djvu;

[Configuration(FormatKind.Serializable)]
internal sealed class DjvuPageBlocks : PageBoundObject
{
    [Serialized]
    private DjvuPageElement[] blocks;

    /// <summary>
    /// Used by deserialization, which then fills blocks.
    /// </summary>
    [DefaultConstructor]
    private DjvuPageBlocks()
    {
    }

    public DjvuPageBlocks(DjvuPage page, DjvuPageElement[] blocks) : base(page)
    {
        this.blocks = blocks;
    }

    public DjvuPageElement[] GetBlocks()
    {
        return this.blocks;
    }

    private void SetBlocks(DjvuPageElement[] blocks)
    {
        // Assigns only when the reference differs; the stored array is never copied.
        if (GetBlocks() != blocks)
        {
            this.blocks = blocks;
        }
    }

    private sealed class DjvuPageBlockFactory
    {
        public DjvuPage page;

        public DjvuPageBlocks owner;

        public DjvuPageBlockFactory()
        {
        }

        /// <summary>
        /// page and owner must be set first, because each tree node becomes an element built from
        /// both fields.
        /// </summary>
        internal DjvuPageElement CreateBlock(TreeNode2 node)
        {
            return new DjvuPageElement(this.page, this.owner, node);
        }
    }
}
