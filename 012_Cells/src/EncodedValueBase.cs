/// <summary>
/// Abstract value node that also implements IEncodedValue, leaving Encode to subclasses.
/// </summary>
internal abstract class EncodedValueBase : ValueNodeBase, IEncodedValue, ValueNode
{
    protected EncodedValueBase() { }

    public abstract byte[] Encode(FlaggedEquatable value);
}
