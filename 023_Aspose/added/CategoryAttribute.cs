using System;

/// <summary>
/// Marks a type or member with the kind of its role; nothing reads it at run time.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
internal sealed class CategoryAttribute : Attribute
{
    private readonly CategoryKind kind;

    public CategoryAttribute(CategoryKind kind)
    {
        this.kind = kind;
    }

    public CategoryKind Kind
    {
        get { return this.kind; }
    }
}
