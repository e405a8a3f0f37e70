/*
 * Reads one bounds record from the stream, sets it on a new node built from the context, and hands
 * that node back through context.
 */
using System.IO;

internal sealed class BinaryLoader : StreamLoaderBase {
    public BinaryLoader() {
    }

    internal override bool ReadFrom(ref ReadContext context, Stream stream) {
        BoundNode node = new BoundNode(context);
        BinaryReader reader = new BinaryReader(stream);
        node.SetBoundState((BoundsRecord)new ByteQuadReader().ReadEntry(reader));
        context = node;
        return true;
    }
}
