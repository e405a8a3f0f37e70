using System;

/// <summary>
/// Marks a settings type with the flag it is tagged with.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
internal sealed class TagAttribute : Attribute
{
    private readonly FlagKind kind;

    public TagAttribute(FlagKind kind)
    {
        this.kind = kind;
    }

    public FlagKind Kind
    {
        get { return this.kind; }
    }
}
