/*
 * Holds a single boolean: Read fills it from the reader with ReadBoolean, and GetValueAsObject
 * returns it boxed as an object. The constructor only stores the descriptor.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
[SerializableValue]
internal sealed class BooleanValueNode : ValueHolderBase<bool>
{
    public BooleanValueNode(ValueDescriptor descriptor)
    {
        this.descriptor = descriptor;
    }

    public override void Read(ValueReader reader)
    {
        Value = reader.ReadBoolean();
    }

    internal override object GetValueAsObject()
    {
        return Value;
    }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
