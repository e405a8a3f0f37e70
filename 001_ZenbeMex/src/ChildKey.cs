internal sealed partial class ChildKey : NodeBase2
{
    private readonly HeaderBlock primary;
    private readonly ContainerInfo secondary;
    private readonly ObjectWrapper tertiary;

    /// <summary>
    /// Wraps the raw header integer in a new HeaderBlock before delegating.
    /// </summary>
    public ChildKey(int header, ContainerInfo secondary, ObjectWrapper tertiary)
        : this(new HeaderBlock(header), secondary, tertiary)
    {
    }

    /// <summary>
    /// Primary and secondary are required and throw ArgumentNullException when null; tertiary may
    /// be null.
    /// </summary>
    public ChildKey(HeaderBlock primary, ContainerInfo secondary, ObjectWrapper tertiary)
    {
        this.primary = primary ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077927972));
        this.secondary = secondary ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077927991));
        this.tertiary = tertiary;
    }

    /// <summary>
    /// Returns null for null and the same instance for a ChildKey; anything else is built from
    /// ArgumentList.FromObject's result.
    /// </summary>
    public static ChildKey FromObject(object value)
    {
        if (value == null)
            return null;
        ChildKey key = value as ChildKey;
        if (key != null)
            return key;
        return new ChildKey(ArgumentList.FromObject(value));
    }

    public static ChildKey FromStream(SourceStream source, bool flag)
    {
        return new ChildKey(ArgumentList.FromStream(source, flag));
    }

    public static ChildKey ReadFromStream(SourceStream source, bool flag)
    {
        return new ChildKey(ArgumentList.ReadFromStream(source, flag));
    }

    public HeaderBlock Primary()
    {
        return primary;
    }

    public ContainerInfo Secondary()
    {
        return secondary;
    }

    public ObjectWrapper Tertiary()
    {
        return tertiary;
    }

    /// <summary>
    /// Builds a three-slot list, adding primary and secondary through eivr and tertiary, which may
    /// be null, through eivt, and then wraps it in a ValueCollection2.
    /// </summary>
    public override AsnObject zip()
    {
        ItemList5 items = new ItemList5(3);
        items.eivr(primary, secondary);
        items.eivt(tertiary);
        return new ValueCollection2(items);
    }
}
