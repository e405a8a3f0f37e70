/*
 * Adapts a pair of caller-supplied delegates into a serializer: Write forwards the value and
 * writer to the write delegate, and Read returns what the read delegate produces.
 */
using System.IO;

internal sealed class DelegateSerializer : DelegateSerializerBase 
{
    private readonly SerializerRegistry2.WriteDelegate writeDelegate;
    private readonly SerializerRegistry2.ReadDelegate readDelegate;
    /// <summary>
    /// Neither delegate is checked here, so a null one fails only when its method is first called.
    /// </summary>
    public DelegateSerializer(SerializerRegistry2.WriteDelegate writeDelegate, SerializerRegistry2.ReadDelegate readDelegate) 
    {
        this.writeDelegate = writeDelegate;
        this.readDelegate = readDelegate;
    }

    public void Write(object value, BinaryWriter writer) 
    {
        this.writeDelegate.Invoke(value, writer);
    }

    public object Read(BinaryReader reader) 
    {
        return this.readDelegate.Invoke(reader);
    }
}
