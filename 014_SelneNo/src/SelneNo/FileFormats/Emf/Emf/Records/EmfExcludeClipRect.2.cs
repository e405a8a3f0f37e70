/*
 * Clipping record holding one Rectangle, Clip. It can be made new with its type fixed to
 * EMR_EXCLUDECLIPRECT or built from an existing EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfExcludeClipRect : EmfClippingRecordType
    {
        private Rectangle clip;

        public EmfExcludeClipRect(EmfRecord source) : base(source)
        {
        }

        public EmfExcludeClipRect() : base(EmfRecordType.EMR_EXCLUDECLIPRECT)
        {
        }

        public Rectangle Clip
        {
            get
            {
                return this.clip;
            }
            set
            {
                this.clip = value;
            }
        }
	}
}
