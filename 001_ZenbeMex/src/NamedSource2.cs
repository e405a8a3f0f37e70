/*
 * Supplies one resource built from a stored name, with an optional offset passed to the base
 * provider.
 */
using System.Collections.Generic;

internal sealed class NamedSource2 : DirectoryProviderBase
{
    private readonly string name;
    public NamedSource2(string value)
    {
        name = value;
    }
    public NamedSource2(string value, int offset)
        : base(offset)
    {
        name = value;
    }
    public string GetName() 
    {
        return name;
    }
    /// <summary>
    /// Each call builds a new one-element array holding a FileDataSource for the stored name.
    /// </summary>
    public override IEnumerable<IEmbeddedResource> GetItems() 
    {
        var fields = new IEmbeddedResource [ ]
        { new FileDataSource (name) };
        return fields;
    }
}
