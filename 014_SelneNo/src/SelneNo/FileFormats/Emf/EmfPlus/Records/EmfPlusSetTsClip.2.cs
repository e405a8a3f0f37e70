using System;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that specifies the clipping region when rasterizing
    /// the previewed document.
    /// </summary>
    public sealed class EmfPlusSetTsClip : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Set independently of NumRects; nothing here keeps the array length equal to the count.
        /// </summary>
        private Rectangle[] rects;

        /// <summary>
        /// The rectangles are assigned after construction.
        /// </summary>
        public EmfPlusSetTsClip(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the clipping region integers are
        /// compressed.
        /// </summary>
        public bool Compressed
        {
            get
            {
                // Bit 15 is the top bit of the short, and the int promotion keeps the masked value
                // positive. For example, Flags 0x8003 gives true.
                return (this.Flags & 0x8000) > 0;
            }
        }

        /// <summary>
        /// Gets a value that specifies the number of rectangles that define the
        /// clipping region.
        /// </summary>
        public short NumRects
        {
            get
            {
                // The low 15 bits hold the count, from 0 to 32767. For example, Flags 0x8003 gives
                // 3.
                return (short)(this.Flags & 0x7FFF);
            }
        }

        /// <summary>
        /// Gets or sets value that define the clipping region.
        /// </summary>
        public Rectangle[] Rects
        {
            get
            {
                return this.rects;
            }
            set
            {
                this.rects = value;
            }
        }
    }
}
