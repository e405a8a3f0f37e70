using System;

/// <summary>
/// Marks a type with the kind of its serialized form.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum)]
internal sealed class CodecAttribute : Attribute
{
    private readonly MarkerKind kind;

    public CodecAttribute(MarkerKind kind)
    {
        this.kind = kind;
    }

    public MarkerKind Kind
    {
        get { return this.kind; }
    }
}
