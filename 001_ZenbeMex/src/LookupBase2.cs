/// <summary>
/// Base class for lookups that find a resource entry by name and can clone themselves. NamesEqual
/// is true only when both names pass StringHelper.dwlf and match exactly, case included.
/// </summary>
internal abstract class LookupBase2
{
    public abstract ResourceItem FindEntry(string name);
    protected LookupBase2() { }
    internal abstract LookupBase2 CloneLookup();
    protected static bool NamesEqual(string first, string second)
    {
        if (!StringHelper.dwlf(first))
        {
            return false;
        }
        if (!StringHelper.dwlf(second))
        {
            return false;
        }
        return first == second;
    }
}
