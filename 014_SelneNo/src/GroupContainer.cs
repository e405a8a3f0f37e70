using System.Collections.Generic;

/// <summary>
/// A NamedRecord placed by offset and size that carries an owner reference and a list of ushort
/// groups. The list is created empty and returned by reference, so callers fill it in place.
/// </summary>
internal sealed class GroupContainer : NamedRecord
{
    private IndexTable3 owner;
    private List<List<ushort>> groups = new List<List<ushort>>();

    internal GroupContainer(long offset, int size) : base(offset, size)
    {
    }

    public IndexTable3 GetOwner()
    {
        return owner;
    }

    public List<List<ushort>> GetGroups()
    {
        return groups;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string __nd0c16804cceaaf90fd091a74()
    {
        return StringDecoder.DecodeString(312504971);
    }
}
