/*
 * Abstract base for clipping records that keeps a combine mode in bits 8 to 11 of the inherited
 * Flags.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    ///  Clipping Record Type
    /// </summary>
    public abstract class EmfPlusClippingRecordType : EmfPlusRecord
    {
        /// <summary>
        /// Emf Plus Clipping Record Type
        /// </summary>
        /// <param name="source">EmfPlus Record</param>
        protected EmfPlusClippingRecordType(EmfPlusRecord source)
            : base(source)
        {
        }

        internal System.Byte GetCombineMode()
        {
            // Example: Flags 0x0300 gives combine mode 3.
            return (System.Byte)(((this.Flags & 0x0F00) >> 8) & 0xFF);
        }

        internal void SetCombineMode(System.Byte combineMode)
        {
            // Only the low four bits are kept, so 0x13 is stored as 3.
            System.Int16 t = (System.Int16)((combineMode & 0x0F) << 8);
            // Clears the old mode first so it cannot merge with the new one; other flag bits are
            // kept.
            this.Flags = (System.Int16)(this.Flags & 0xF0FF);
            this.Flags = (System.Int16)(this.Flags | t);
        }
    }
}
