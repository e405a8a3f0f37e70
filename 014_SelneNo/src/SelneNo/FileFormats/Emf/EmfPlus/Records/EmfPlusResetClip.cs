/*
 * Clipping record with no data of its own beyond the base record.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusResetClip : EmfPlusClippingRecordType
    {
        public EmfPlusResetClip(EmfPlusRecord source)
            : base(source)
        {
        }
    }
}
