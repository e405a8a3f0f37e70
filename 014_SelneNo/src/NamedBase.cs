/*
 * Holds a name and a CadEntityTable; the constructor creates a fresh table so metadata is non-null
 * unless SetMetadata is passed null, and leaves the name unset.
 */
using System.Runtime.CompilerServices;

[Label]
internal abstract class NamedBase : CadNamedObject
{
    private string name;

    private CadEntityTable metadata;

    public NamedBase()
    {
        SetMetadata(new CadEntityTable());
    }

    [SpecialName]
    public string GetName()
    {
        return name;
    }

    [SpecialName]
    public void SetName(string value)
    {
        name = value;
    }

    [SpecialName]
    public CadEntityTable GetMetadata()
    {
        return metadata;
    }

    [SpecialName]
    public void SetMetadata(CadEntityTable value)
    {
        metadata = value;
    }
}
