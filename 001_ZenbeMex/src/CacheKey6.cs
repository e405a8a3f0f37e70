/// <summary>
/// Carries a name and a property bag and hashes the two together, counting a null part as 0.
/// </summary>
internal sealed class CacheKey6
{
    internal string name;
    internal PropertyBag4 data = new PropertyBag4();

    public CacheKey6()
    {
    }

    public override int GetHashCode()
    {
        return (name != null ? name.GetHashCode() : 0)*397 ^ (data != null ? data.GetHashCode() : 0);
    }
}
