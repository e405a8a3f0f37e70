/// <summary>
/// Holds a Name and NameU pair, both starting as empty strings, with value equality. Two instances
/// are equal only when their runtime types match exactly and both strings are ordinally equal. The
/// hash mixes the two string hashes, with null counting as 0, so equal pairs hash alike.
/// </summary>
internal sealed class ShapeNameList : INamed3
{
    private string name;

    private string nameU;

    internal ShapeNameList()
    {
        Name = "";

        NameU = "";
    }

    public string Name
    {
        get => name;
        set => name = value;
    }

    public string NameU
    {
        get => nameU;
        set => nameU = value;
    }

    public override bool Equals(object? obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        ShapeNameList strId = (ShapeNameList)obj;
        return string.Equals(Name, strId.Name) && string.Equals(NameU, strId.NameU);
    }

    public override int GetHashCode()
    {
        int hash = 6749;

        int hashName = 0;

        if (Name != null)
        {
            hashName = Name.GetHashCode();
        }

        hash = (hash ^ hashName) * 397;

        int hashNameU = 0;

        if (NameU != null)
        {
            hashNameU = NameU.GetHashCode();
        }

        return hash ^ hashNameU;
    }
}
