/// <summary>
/// A ClassRule built from one looked-up string and an empty second value. Resolve rebuilds that
/// base and applies WithValue; the "as" cast yields null if the result is not a Prefix.
/// </summary>
internal sealed class Prefix : ClassRule
{
    private Prefix(string value) : base(value, string.Empty)
    {
    }

    public static readonly Prefix Default = new Prefix(StringTable.Lookup(678606778));

    internal static Prefix Resolve(string value)
    {
        return new Prefix(StringTable.Lookup(678606778)).WithValue(value) as Prefix;
    }
}
