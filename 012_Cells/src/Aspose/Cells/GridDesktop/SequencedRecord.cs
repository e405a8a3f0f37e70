/*
 * Holds one unsigned value, written by SetRotation and read back by GetFlags, and always reports
 * the Sequenced kind through the interface.
 */
namespace Aspose.Cells.GridDesktop
{
    internal sealed class SequencedRecord : IRotationSource
    {
        private uint storedValue;

        ItemKind6 IRotationSource.GetRotation()
        {
            return ItemKind6.Sequenced;
        }

        public uint GetFlags()
        {
            return storedValue;
        }

        public void SetRotation(uint value)
        {
            storedValue = value;
        }
    }
}
