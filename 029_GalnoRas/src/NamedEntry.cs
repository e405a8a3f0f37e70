/// <summary>
/// Resource node whose GetKey returns the string given at construction.
/// </summary>
internal sealed class NamedEntry : ResourceNodeBase
{
    private readonly string key;
    public NamedEntry(StringSlice slice, string key) : base(slice)
    {
        this.key = key;
    }

    public override string GetKey()
    {
        return this.key;
    }
}
