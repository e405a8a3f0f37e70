/*
 * Holds an EMF+ record that draws an image onto a set of points. Its object id and the Compressed,
 * ApplyingAnEffect and Relative flags all go through the inherited Flags accessors. The attributes
 * id, source unit, source rectangle and destination points are plain fields filled by the caller.
 */
using SelneNo.Extensions;
using System.Drawing;
using eums = SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusDrawImagePoints : EmfPlusDrawingRecordType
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

        /// <summary>
        /// This flag shares Flags with ObjectId and the other two flags, so setting it through the
        /// inherited accessor leaves them as they are.
        /// </summary>
        public bool ApplyingAnEffect
        {
            get => GetFlag(0xD);
            set => SetFlag(0xD, value);
        }

        public bool Relative
        {
            get => GetFlag(0xB);
            set => SetFlag(0xB, value);
        }

        private int imageAttributesId;
        public int ImageAttributesId
        {
            get => imageAttributesId;
            set => imageAttributesId = value;
        }

        private eums.EmfPlusUnitType srcUnit;
        public eums.EmfPlusUnitType SrcUnit
        {
            get => srcUnit;
            set => srcUnit = value;
        }

        private RectangleF srcRect;
        public RectangleF SrcRect
        {
            get => srcRect;
            set => srcRect = value;
        }

        /// <summary>
        /// Stays null until assigned; the class checks neither its length nor whether it matches
        /// SrcRect.
        /// </summary>
        private PointF[] pointData;
        public PointF[] PointData
        {
            get => pointData;
            set => pointData = value;
        }
    }
}
