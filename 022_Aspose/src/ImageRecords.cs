/*
 * Static container of three mutable record structs: a chunk header, layer bounds with a depth, and
 * a matrix record with start, end and step plus a factor.
 */
using System;

internal static class ImageRecords {
    public struct ChunkHeader {
        public UInt16 Flags;
        /// <summary>
        /// The length is unsigned 64-bit, while the offset next to it is a signed 32-bit value, so
        /// offsets are limited to the Int32 range.
        /// </summary>
        public UInt64 Length;
        public Int32 Offset;
    }
    public struct LayerBounds {
        public Int32 Left;
        public Int32 Top;
        public Int32 Right;
        public Int32 Bottom;
        /// <summary>
        /// Depth sits next to the four edge coordinates; each is zero by default.
        /// </summary>
        public Int32 Depth;
    }
    public struct MatrixRecord {
        public Int64 Start;
        public Int64 End;
        public Int64 Step;
        public Double Factor;
    }
}
