/*
 * Builds component readers and writers from encoder state, and concrete subclasses supply Accept
 * for a visitor.
 */
using System.Collections.Generic;

internal abstract class ReaderFactory
{
    public abstract void Accept(IVisitor visitor);

    protected ReaderFactory()
    {
    }

    public static ComponentScan CreateReader(int component, IList<byte> data, int start, EncoderState state, int componentIndex)
    {
        int bitsPerComponent = state.GetBitDepth();
        // Bit depth is rounded up to whole bytes: 12 bits give 2 bytes, so component index 3
        // starts at byte 6 of each sample.
        int offset = (bitsPerComponent + 7) / 8;
        int index = (componentIndex * offset);
        return new Reader2(data, start, offset, index);
    }

    protected static Writer CreateWriter(IVisitor visitor, EncoderState state, Options options)
    {
        ColumnInfo columnInfo = BlockDecoder.d(state);
        Visitor wrappedVisitor = new Visitor(visitor);
        Writer writer = new Writer(columnInfo, state, wrappedVisitor);
        writer.d(options);
        return writer;
    }
}
