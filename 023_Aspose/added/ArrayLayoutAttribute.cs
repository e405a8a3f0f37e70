using System;

/// <summary>
/// Marks a type or member with the kind of its layout; nothing reads it at run time.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
internal sealed class ArrayLayoutAttribute : Attribute
{
    private readonly ClassKind kind;

    public ArrayLayoutAttribute(ClassKind kind)
    {
        this.kind = kind;
    }

    public ClassKind Kind
    {
        get { return this.kind; }
    }
}
