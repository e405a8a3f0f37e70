/*
 * Writes the container's header, then its inner content in a form chosen by IsToken.
 */
using System.IO;

internal sealed class ContainerRecordSerializer : ReaderBase
{
    internal override void WriteTo(EmfPlusRecord record, Stream stream)
    {
        ContainerRecord meta = (ContainerRecord)record;
        BinaryWriter writer = new BinaryWriter(stream);
        // The header always precedes the inner data, whichever writer follows.
        writer.Write(meta.Header());
        if (meta.IsToken())
        {
            new TokenWriter2().Write(meta.Inner(), writer);
        }
        else
        {
            new NameWriter().WriteTo(meta.Inner(), writer);
        }
    }
}
