/*
 * Moves the writer's stream itp() bytes from its current position without writing anything, and
 * always returns true.
 */
using System.IO;
internal sealed class SkipWriter2 : vUS
{
    public SkipWriter2()
    {
    }
    protected override bool vUSiFv(IEntryStore entry, BinaryWriter writer)
    {
        if (entry.itp() != 0)
        {
            writer.BaseStream.Seek((long)entry.itp(), SeekOrigin.Current);
        }
        return true;
    }
}
