/*
 * Holds an EMF clipping record that carries one rectangle, Clip, to be intersected with the
 * current clip region. An instance can only be built by wrapping an existing record.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfIntersectClipRect : EmfClippingRecordType
    {
        private Rectangle clip;

        public EmfIntersectClipRect(EmfRecord source) : base(source)
        {
        }

        public Rectangle Clip
        {
            get { return this.clip; }
            set { this.clip = value; }
        }
    }
}
