using System;

/// <summary>
/// Base of the attributes that carry metadata for a class; the name is the one it is given, if any.
/// </summary>
internal abstract class MetadataAttribute2 : Attribute
{
    private readonly string name;

    protected MetadataAttribute2()
    {
    }

    protected MetadataAttribute2(string name)
    {
        this.name = name;
    }
}
