/*
 * Takes arrays of block writers and byte ranges, where each byte call passes a buffer among four
 * ints, plus a Flush call.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal interface IByteSink
{
    void WriteBlocks(IBlockWriter[] p0);

    void WriteBytes(int p0,byte[] p1,int p2,int p3,int p4);

    void CopyBytes(int p0,byte[] p1,int p2,int p3,int p4);

    void Flush();
}
