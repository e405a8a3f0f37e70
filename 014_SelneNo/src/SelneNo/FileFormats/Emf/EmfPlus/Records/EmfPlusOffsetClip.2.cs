/*
 * Wraps an existing EmfPlusRecord, passed unchanged to the base constructor, as a clipping record
 * that also holds two float offsets in plain fields.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusOffsetClip : EmfPlusClippingRecordType
    {
        /// <summary>
        /// Horizontal and vertical offsets, stored and returned as given, with no range checks.
        /// </summary>
        private float dx;
        private float dy;

        public EmfPlusOffsetClip(EmfPlusRecord source)
            : base(source)
        {
        }

        public float Dx
        {
            get
            {
                return this.dx;
            }
            set
            {
                this.dx = value;
            }
        }

        public float Dy
        {
            get
            {
                return this.dy;
            }
            set
            {
                this.dy = value;
            }
        }
    }
}
