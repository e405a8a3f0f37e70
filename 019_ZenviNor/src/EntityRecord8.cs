/// <summary>
/// Adds a numeric id to its base key and counts two records equal only when the base comparison
/// holds and the ids match.
/// </summary>
internal sealed class EntityRecord8 : KeyBase2
{
    private uint id;

    internal uint Id()
    {
        return id;
    }

    internal void SetId(uint value)
    {
        id = value;
    }

    protected bool IsSameAs(EntityRecord8 other)
    {
        if (!ctad(other))
        {
            return false;
        }

        return id == other.id;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj == this)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsSameAs((EntityRecord8)obj);
    }

    public override int GetHashCode()
    {
        // Folds the id into the base hash by multiplying by 397 and XOR-ing.
        return base.GetHashCode() * 397 ^ (int)id;
    }
}
