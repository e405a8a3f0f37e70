/*
 * Drawing record holding one Rectangle, Box. It can be made new with its type fixed to EMR_ELLIPSE
 * or built from an existing EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfEllipse : EmfDrawingRecordType
    {
        private Rectangle box;

        public EmfEllipse(EmfRecord source) : base(source)
        {
        }

        public EmfEllipse() : base(EmfRecordType.EMR_ELLIPSE)
        {
        }

        public Rectangle Box
        {
            get
            {
                return this.box;
            }
            set
            {
                this.box = value;
            }
        }
    }
}
