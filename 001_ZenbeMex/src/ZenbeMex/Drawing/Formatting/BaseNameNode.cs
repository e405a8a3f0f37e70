/*
 * Passes a fixed string-table entry to the ArchiveEntryBase constructor.
 */
namespace ZenbeMex.Drawing.Formatting
{
    internal sealed class BaseNameNode : ArchiveEntryBase
    {
        internal BaseNameNode() : base(StringTable2.Lookup(-2076440081))
        {
        }
    }
}
