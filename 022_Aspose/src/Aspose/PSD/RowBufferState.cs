/*
 * Holds an array of color entries and a separate entry count, neither of which the internal
 * constructor sets.
 */
namespace Aspose.PSD
{
    internal sealed class RowBufferState : ExportBase
    {
        private ColorEntry[] entries;

        private int entryCount;

        internal RowBufferState()
        {
        }
    }
}
