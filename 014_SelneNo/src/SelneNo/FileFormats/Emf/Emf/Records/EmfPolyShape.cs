/*
 * Abstract base for records with a single point sequence, bounded through EmfBoundedRecord.
 * APoints is one flat array and stays null until something assigns it.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfPolyShape : EmfBoundedRecord
    {
        private Point[] aPoints;

        protected EmfPolyShape(EmfRecord source) : base(source)
        {
        }

        protected EmfPolyShape(EmfRecordType type) : base(type)
        {
        }

        public Point[] APoints
        {
            get { return this.aPoints; }
            set { this.aPoints = value; }
        }
    } 
}
