/*
 * Holds an EMF+ record that draws text as glyphs. ObjectId and IsColor are kept in the inherited
 * flag bits; the brush id, option flags, glyph count, glyph positions, glyph codes, matrix marker
 * and matrix are plain fields set by the caller.
 */
using SelneNo.Extensions;
using System.Drawing;

using eums = SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public sealed class EmfPlusDrawDriverString : EmfPlusDrawingRecordType
    {
        public byte ObjectId
        {
            get => GetData();
            set => SetData(value);
        }

        /// <summary>
        /// Kept as a plain int, and the class interprets it no differently whatever IsColor holds.
        /// </summary>
        private int brushId;
        public int BrushId
        {
            get => brushId;
            set => brushId = value;
        }

        private eums.EmfPlusDriverStringOptionsFlags driverStringOptionsFlags;
        public eums.EmfPlusDriverStringOptionsFlags DriverStringOptionsFlags
        {
            get => driverStringOptionsFlags;
            set => driverStringOptionsFlags = value;
        }

        /// <summary>
        /// Nothing ties this count to the lengths of GlyphPos or Glyphs, so a caller that changes
        /// one must update the others itself.
        /// </summary>
        private int glyphCount;
        public int GlyphCount
        {
            get => glyphCount;
            set => glyphCount = value;
        }

        private PointF[] glyphPos;
        public PointF[] GlyphPos
        {
            get => glyphPos;
            set => glyphPos = value;
        }

        private short[] glyphs;
        public short[] Glyphs
        {
            get => glyphs;
            set => glyphs = value;
        }

        /// <summary>
        /// This flag shares the record's Flags with ObjectId, so it is set through the inherited
        /// accessor rather than stored in a field here.
        /// </summary>
        public bool IsColor
        {
            get => GetFlag(0xF);
            set => SetFlag(0xF, value);
        }

        /// <summary>
        /// An int rather than a bool, and independent of TransformMatrix: setting it to zero does
        /// not clear the matrix, and setting the matrix does not change it.
        /// </summary>
        private int matrixPresent;
        public int MatrixPresent
        {
            get => matrixPresent;
            set => matrixPresent = value;
        }

        private Matrix transformMatrix;
        public Matrix TransformMatrix
        {
            get => transformMatrix;
            set => transformMatrix = value;
        }
    }
}
