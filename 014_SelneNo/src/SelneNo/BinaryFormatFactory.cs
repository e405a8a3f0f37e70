/*
 * Supplies a fixed data-length constant and creates GuidTypeDescriptor instances as the
 * PsdAdjustmentLayer record for the base reader.
 */
namespace SelneNo
{
    [Label]
    internal sealed class BinaryFormatFactory : RecordHeaderReaderBase
    {
        public BinaryFormatFactory()
        {
        }

        internal override int ExpectedDataLength()
        {
            return 0x536F4C64;
        }

        internal override PsdAdjustmentLayer CreateRecord()
        {
            return new GuidTypeDescriptor();
        }
    }
}
