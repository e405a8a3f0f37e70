/*
 * Rewraps the frame key as a ChannelKey, reading its channel with QuadIntReader and then its
 * filter with TwoUintReader, and hands it back through the ref argument.
 */
using System.IO;

internal sealed class ExtendedRecordReader5 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey output, global::System.IO.Stream reader)
    {
	    global::System.IO.BinaryReader r = new System.IO.BinaryReader(reader);
	    ChannelKey record = new ChannelKey(output);
	    record.SetChannel(new QuadIntReader().ReadEntity(r));
		record.SetFilter(new TwoUintReader().ReadEntity(r));
	    output = record;
	    return true;
    }
}
