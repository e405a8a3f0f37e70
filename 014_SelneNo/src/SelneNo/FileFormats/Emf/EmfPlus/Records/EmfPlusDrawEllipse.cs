/*
 * Holds an EMF+ ellipse drawing record. Its object id and Compressed flag go through inherited
 * Flags accessors, and the bounding rectangle is a field.
 */
using SelneNo.Extensions;
using System.Drawing;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusDrawEllipse : EmfPlusDrawingRecordType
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

        /// <summary>
        /// RectangleF is a value type, so this defaults to an empty rectangle, never null.
        /// </summary>
        private RectangleF rectData;
        public RectangleF RectData
        {
            get => rectData;
            set => rectData = value;
        }
    }
}
