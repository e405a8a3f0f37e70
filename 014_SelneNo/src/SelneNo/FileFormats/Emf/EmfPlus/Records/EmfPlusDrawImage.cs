/*
 * Holds an EMF+ draw-image record built from an existing record. The constructor hands the source
 * to the base class and then sets the record's function to EmfPlusDrawImage. Its object id and
 * Compressed flag live in flag bits, and the attributes id, both rectangles and the source unit
 * are plain fields.
 */
using SelneNo.Extensions;
using System.Drawing;

using eums = SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusDrawImage : EmfPlusDrawingRecordType
    {
        public EmfPlusDrawImage(EmfPlusRecord source) : base(source)
        {
            // This runs after base(source), so the function set here replaces anything the base
            // constructor stored for it.
            SetFunction(eums.EmfPlusRecordType.EmfPlusDrawImage);
        }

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

        private int imageAttributesId;
        public int ImageAttributesId
        {
            get => imageAttributesId;
            set => imageAttributesId = value;
        }

        private RectangleF rectData;
        public RectangleF RectData
        {
            get => rectData;
            set => rectData = value;
        }

        /// <summary>
        /// This rectangle is kept alongside SrcUnit, and the class converts neither of them.
        /// </summary>
        private RectangleF srcRect;
        public RectangleF SrcRect
        {
            get => srcRect;
            set => srcRect = value;
        }

        private eums.EmfPlusUnitType srcUnit;
        public eums.EmfPlusUnitType SrcUnit
        {
            get => srcUnit;
            set => srcUnit = value;
        }
    }
}
