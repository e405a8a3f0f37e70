/*
 * Extends JpegEntropyBase and passes the frame header source to the base. It starts with ten empty
 * entropy table slots and a default entropy state.
 */
using Aspose.PSD.FileFormats.Jpeg;
namespace Aspose.PSD
{
    internal sealed class EntropyTableHolder : JpegEntropyBase
    {
        private readonly EntropyTable[] entropyTables;

        private JpegEntropyBase.EntropyState state;

        public EntropyTableHolder(FrameHeaderSource reader) : base(reader)
        {
            entropyTables = new EntropyTable[10];
            state = default(JpegEntropyBase.EntropyState);
        }
    }
}
