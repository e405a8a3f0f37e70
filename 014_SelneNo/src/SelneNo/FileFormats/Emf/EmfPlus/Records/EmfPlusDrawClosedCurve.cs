/*
 * Holds an EMF+ closed-curve drawing record. Its object id and the Compressed and Relative flags
 * go through the inherited Flags accessors, and the tension and points are plain fields set by the
 * caller.
 */
using SelneNo.Extensions;
using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusDrawClosedCurve : EmfPlusDrawingRecordType
    {
        public byte ObjectId
        {
            get => GetData();
            set => SetData(value);
        }

        public bool Compressed
        {
            get => GetFlag(0xE);
            set => SetFlag(0xE, value);
        }

        public bool Relative
        {
            get => GetFlag(0xB);
            set => SetFlag(0xB, value);
        }

        /// <summary>
        /// Stored exactly as given; the class checks no range.
        /// </summary>
        private float tension;
        public float Tension
        {
            get => tension;
            set => tension = value;
        }

        /// <summary>
        /// Stays null until assigned, and its length is never checked.
        /// </summary>
        private PointF[] pointData;
        public PointF[] PointData
        {
            get => pointData;
            set => pointData = value;
        }
    }
}
