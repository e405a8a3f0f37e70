/*
 * Writes a ChannelKey as the shared header, then its channel through BrushWriter2 and its filter
 * through PairRecordWriter3, and always reports success.
 */
using System.IO;

internal sealed class EntryWriter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        ChannelKey channelKey = (ChannelKey) key;
        new BrushWriter2().WriteTo(writer, channelKey.GetChannel());
        new PairRecordWriter3().WriteTo(writer, channelKey.GetFilter());
        return true;
    }
}
