/*
 * Assembles a subset of a source's entries into one byte stream. The offset table's key set
 * chooses which entry indices belong to the subset. Object queries answer only for selected
 * indices and otherwise defer to the owner document's content. Assemble copies each selected
 * entry's bytes, taken from the owner stream between consecutive source offsets, into a memory
 * stream, which FinishAssembly turns into the outputs.
 */
using System;
using System.IO;

internal sealed class CmxStreamAssembler : FontFile2
{
    /// <summary>
    /// Every member reads this table's key set, so SetOffsetTable must be called before any of
    /// them.
    /// </summary>
    private OffsetTable2 offsetTable;

    internal void SetOffsetTable(OffsetTable2 table)
    {
        this.offsetTable = table;
    }

    public override bool ContainsObject(int index)
    {
        // An index outside the key set reports false without consulting the owner document.
        if (this.offsetTable.GetKeySet().HasKey(index))
            return this.GetOwner().GetDocument().GetContent().ContainsObject(index);
        return false;
    }

    public override CachedPage GetObject(uint index)
    {
        if (this.offsetTable.GetKeySet().HasKey((int) index))
            return this.GetOwner().GetDocument().GetContent().GetObject(index);
        return null;
    }

    internal override void Assemble(out byte[] data, out uint totalSize, out uint count)
    {
        using (BinaryStreamReader reader = new BinaryStreamReader(this.GetOwner().GetStream()))
        {
            totalSize = 0;
            foreach (int idx in this.offsetTable.GetKeySet().Keys)
            {
                uint pos = this.GetSource().GetIndex().GetOffsets()[idx];
                uint nextPos = this.GetSource().GetIndex().GetOffsets()[idx + 1];
                totalSize += (uint)Math.Abs((int)(nextPos - pos));
            }

            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryStreamWriter2 writer = new BinaryStreamWriter2(stream, true))
                {
                    byte[] chunkData = new byte[256];
                    // Entries are copied in ascending index order, whatever order the key set
                    // keeps its keys in.
                    for (int i = 0; i < this.GetSource().GetIndex().GetOffsets().Count; ++i)
                    {
                        if (!this.offsetTable.GetKeySet().HasKey(i))
                            continue;

                        uint pos = this.GetSource().GetIndex().GetOffsets()[i];
                        uint nextPos = this.GetSource().GetIndex().GetOffsets()[i + 1];
                        reader.Seek(this.GetSource().GetContent().GetStartPosition() + pos);
                        // The uint difference wraps when the offsets descend. For pos 160 and
                        // nextPos 100, the cast to int gives -60 and Abs gives 60 bytes, the same
                        // as the ascending case.
                        int size = Math.Abs((int)(nextPos - pos));
                        // One buffer is reused across entries and grows only when an entry is
                        // larger than any before.
                        if (chunkData.Length < size)
                            chunkData = new byte[size];
                        reader.ReadBytes(size, chunkData, 0);
                        writer.WriteBytes(chunkData, size);
                    }

                    this.FinishAssembly(writer, stream, out data, out totalSize, out count);
                }
            }
        }
    }
}
