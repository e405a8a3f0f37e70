/*
 * Object manipulation record carrying only a color space index; it is built solely from an
 * existing EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    public sealed class EmfDeleteColorSpace : EmfObjectManipulationRecordType
    {
        private int colorSpaceIndex;

        public EmfDeleteColorSpace(EmfRecord source) : base(source)
        {
        }

        public int IhCS
        {
            get
            {
                return this.colorSpaceIndex;
            }
            set
            {
                this.colorSpaceIndex = value;
            }
        }
	}
}
