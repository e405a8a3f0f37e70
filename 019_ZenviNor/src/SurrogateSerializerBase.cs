/*
 * Writes values of type T as a boolean flag followed by a serialized block whose leading 8-byte
 * field is filled in afterwards. The serialization helper is tied to a surrogate selector that
 * subclasses fill through RegisterSurrogate.
 */
using System.IO;
using System.Runtime.Serialization;

internal abstract class SurrogateSerializerBase<T> : IBinarySerializer
{
    private readonly SerializationHelper helper;

    private readonly SurrogateSelector selector;

    protected SurrogateSerializerBase()
    {
        helper = new SerializationHelper();
        selector = new SurrogateSelector();
        helper.SetSurrogateSelector(selector);
    }

    public void Write(object value, BinaryWriter writer)
    {
        // For any other type, including null, only a false flag is written.
        writer.Write(value is T);
        if (!(value is T))
        {
            return;
        }
        Stream stream = writer.BaseStream;
        long start = stream.Position;
        // This 8-byte placeholder is later overwritten with the absolute stream position after the
        // block, not with a length, so the stream must support seeking.
        writer.Write(0L);
        helper.WriteValue<T>(stream, (T)value);
        long end = stream.Position;
        stream.Position = start;
        writer.Write(end);
        stream.Position = end;
    }

    protected void RegisterSurrogate<TTarget>(ISerializationSurrogate surrogate)
    {
        selector.AddSurrogate(typeof(TTarget), new StreamingContext(StreamingContextStates.All), surrogate);
    }
}
