/*
 * Serializes a block node: the common header through MetaWriterBase, a nested record, the node's
 * fields in a fixed order with the raster operation stored as a table code, then the writer goes
 * to a BlockRecord2 built from the same values. Always returns true.
 */
using System.IO;

internal sealed class BlockWriter2 : MetaWriterBase {
    public BlockWriter2() {
    }
    internal override bool WriteBlock(FileHeader3 d, BinaryWriter v) {
        // Offset before any output; BlockRecord2 receives it as the block's start.
        long start = v.BaseStream.Position;
        MetaWriterBase.d(d, v);
        BlockNode block = (BlockNode)d;
        new RecordStreamWriter().WriteRecord(v, block.d());
        v.Write(block.mhh());
        v.Write(block.v());
        v.Write(block.c());
        v.Write(block.t());
        v.Write(block.n());
        v.Write(block.B());
        v.Write(block.mhi());
        v.Write(block.mhm());
        v.Write(block.mhn());
        v.Write(block.mho());
        v.Write((uint)block.mhj());
        v.Write(RasterOperationTable.GetCode(block.mhk()));
        v.Write(block.b());
        v.Write(block.m());
        BlockRecord2 record = new BlockRecord2(start, block.lga(), block.mhi(), block.mhm(), block.mhn(), block.mho(), (HeaderKind)(ushort)(uint)block.mhj());
        record.d(v, (ShallowCopyable)block.mhl());
        return true;
    }
}
