/*
 * Reads a transform record from the stream into a wrapper of the context, which then replaces the
 * caller's context.
 */
using System.IO;

internal sealed class BinaryPayloadLoader : StreamLoaderBase
{
    internal override bool LoadFrom(ref ReadContext s, Stream stream)
    {
        SourceWrapper2 q = new SourceWrapper2(s);
        BinaryReader reader = new BinaryReader(stream);
        q.d((AffineRecord)new TransformReader().Read(reader));
        s = q;
        return true;
    }
}
