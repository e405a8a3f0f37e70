/*
 * Queues block writers, and Run writes them to the DataWriter in the order they were added.
 * AddEntry and AddGroupEntry each append an optional block built from layout.krz(), then a
 * numbered block from InstructionFactory.d, then the data block, so the blocks of one group stay
 * next to each other in the queue.
 */
using System.Collections.Generic;

internal sealed class ProgramEmitter
{
    private readonly DataWriter writer;
    private readonly List<BlockWriterBase> blocks;
    private int groupCount;

    public ProgramEmitter(DataWriter dataWriter)
    {
        writer = dataWriter;
        this.blocks = new List<BlockWriterBase>();
    }

    public void Run()
    {
        for (int i = 0; i < this.blocks.Count; i++)
        {
            this.blocks[i].Write(writer);
        }
    }

    public void Add(BlockWriterBase block)
    {
        this.blocks.Add(block);
    }

    public void AddEntry(int offset, IList<byte> data, int count, BlockLayout layout)
    {
        if (layout.krz() != null)
        {
            this.Add((BlockWriterBase)InstructionFactory.d(layout.krz()));
        }
        // The counter is incremented before use, so the first group is numbered 1, and numbering
        // continues across both add methods.
        this.groupCount++;
        // Size is 1 when layout.kry() is zero, otherwise layout.B().
        int size = (int)layout.kry() == 0 ? 1 : layout.B();
        this.Add((BlockWriterBase)InstructionFactory.d(this.groupCount, size, layout.b(), layout.kry()));
        this.Add((BlockWriterBase)new DataInstruction(offset, data, count, layout));
    }

    public void AddGroupEntry(IList<byte>[] chunks, int[] lengths, BlockLayout layout)
    {
        if (layout.krz() != null)
        {
            this.Add((BlockWriterBase)InstructionFactory.d(layout.krz()));
        }
        this.groupCount++;
        int size = (int)layout.kry() == 0 ? 1 : layout.B();
        this.Add((BlockWriterBase)InstructionFactory.d(this.groupCount, size, layout.b(), layout.kry()));
        this.Add((BlockWriterBase)new ChunkedBlockWriter(chunks, lengths, layout));
    }
}
