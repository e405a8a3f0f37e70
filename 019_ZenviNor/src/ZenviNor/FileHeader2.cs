/*
 * Decodes a fixed-layout binary header from a BinaryReader. ReadFrom reads the primitive fields in
 * declaration order and hands the embedded Point2D6, SizeRecord, BitFlags324 and PackedFlags47
 * records to their own readers. The order of reads is the byte layout, so reordering either the
 * reads or the nested calls shifts every later value.
 */
using System;
using System.IO;

namespace ZenviNor
{
    internal struct FileHeader2
    {
        public UInt32 signature;
        public UInt32 revision;
        public double originX;
        public double originY;
        public double scaleX;
        public double scaleY;
        public double shearX;
        public double shearY;
        public double offsetX;
        public double offsetY;
        public Point2D6 headerBlock;
        public UInt16 colorCount;
        public UInt16 layerCount;
        public UInt16 styleCount;
        public UInt16 blockCount;
        public SizeRecord primaryRange;
        public UInt32 checksum;
        public Point2D6 extentBlock;
        public SizeRecord startRange;
        public SizeRecord endRange;
        public UInt32 reserved;
        public BitFlags324 bounds;
        public PackedFlags47 transform;
        public UInt32 dataOffset;
        public UInt32 dataLength;
        public UInt32 entryCount;
        public UInt32 tag;
        public double tolerance;
        /// <summary>
        /// Fills this struct in place and returns a copy of it, so a call on a temporary such as
        /// new FileHeader2().ReadFrom(r) is only useful through its return value. BinaryReader
        /// reads the integers and doubles little-endian, and a stream that ends early throws
        /// EndOfStreamException.
        /// </summary>
        public FileHeader2 ReadFrom(global::System.IO.BinaryReader a)
        {
            this.signature = a.ReadUInt32();
            this.revision = a.ReadUInt32();
            originX = a.ReadDouble();
            originY = a.ReadDouble();
            scaleX = a.ReadDouble();
            scaleY = a.ReadDouble();
            shearX = a.ReadDouble();
            shearY = a.ReadDouble();
            offsetX = a.ReadDouble();
            offsetY = a.ReadDouble();
            // The two 4-byte integers and eight 8-byte doubles read before this point take 72
            // bytes, so this nested record starts 72 bytes after where reading began.
            headerBlock = new Point2D6().ReadFrom(a);
            colorCount = a.ReadUInt16();
            layerCount = a.ReadUInt16();
            styleCount = a.ReadUInt16();
            blockCount = a.ReadUInt16();
            primaryRange = new SizeRecord().Read(a);
            checksum = a.ReadUInt32();
            extentBlock = new Point2D6().ReadFrom(a);
            startRange = new SizeRecord().Read(a);
            endRange = new SizeRecord().Read(a);
            reserved = a.ReadUInt32();
            bounds = new BitFlags324().ReadFrom(a);
            transform = new PackedFlags47().ReadFrom(a);
            dataOffset = a.ReadUInt32();
            dataLength = a.ReadUInt32();
            entryCount = a.ReadUInt32();
            tag = a.ReadUInt32();
            tolerance = a.ReadDouble();
            return this;
        }
    }
}
