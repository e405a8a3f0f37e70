/*
 * Holds an EMF+ open-curve drawing record. Its object id and Compressed flag go through the
 * inherited Flags accessors, while the tension, segment count and points are plain fields.
 */
using SelneNo.Extensions;
using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusDrawCurve : EmfPlusDrawingRecordType
    {
        public bool Compressed
        {
            get => GetFlag(0xE);
            set => SetFlag(0xE, value);
        }

        public byte ObjectId
        {
            get => GetData();
            set => SetData(value);
        }

        private float tension;
        public float Tension
        {
            get => tension;
            set => tension = value;
        }

        /// <summary>
        /// The count is kept apart from PointData, and the class never checks it against the array
        /// length, so keeping the two consistent is up to whoever fills the record.
        /// </summary>
        private int numSegments;
        public int NumSegments
        {
            get => numSegments;
            set => numSegments = value;
        }

        private PointF[] pointData;
        public PointF[] PointData
        {
            get => pointData;
            set => pointData = value;
        }
    }
}
