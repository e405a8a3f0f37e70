/*
 * Writes each entry by handing it, with its stream, to the one block writer created in the
 * constructor.
 */
using System.IO;

internal class EntrySerializer2 : StreamProcessorBase2
{
    private IBlockWriter blockWriter;

    internal EntrySerializer2(IStreamStore store) : 
        base(store)
    {
        this.blockWriter = new CompositeWriter3();
    }

    protected override bool WriteEntry(IVisitable item, Stream stream)
    {
        this.blockWriter.WriteBlock(item, stream);
        // Success is reported unconditionally; any exception from WriteBlock propagates instead.
        return true;
    }
}
