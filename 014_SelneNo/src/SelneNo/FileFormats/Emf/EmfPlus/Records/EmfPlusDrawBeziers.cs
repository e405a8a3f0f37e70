/*
 * Holds an EMF+ Bezier drawing record. The object id and the Compressed and Relative flags are
 * read and written through the inherited Flags accessors, while the points sit in their own array.
 */
using SelneNo.Extensions;
using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusDrawBeziers : EmfPlusDrawingRecordType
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
        /// The class never creates this array, so it stays null until a caller assigns it.
        /// </summary>
        private PointF[] pointData;
        public PointF[] PointData
        {
            get => pointData;
            set => pointData = value;
        }
    }
}
