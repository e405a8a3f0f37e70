/*
 * Abstract base for records that hold several point sequences as a jagged array, with one inner
 * array per shape. For example, two polygons of 3 and 4 points give APoints.Length 2, with inner
 * lengths 3 and 4.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfPolyPolyShape : EmfBoundedRecord
    {
        private Point[][] aPoints;

        protected EmfPolyPolyShape(EmfRecord source) : base(source)
        {
        }

        protected EmfPolyPolyShape(EmfRecordType type) : base(type)
        {
        }

        public Point[][] APoints
        {
            get { return this.aPoints; }
            set { this.aPoints = value; }
        }
    }
}
