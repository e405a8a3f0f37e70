internal sealed class DefaultLineSpacing : ItemKindBase
{
    internal override double GetDefaultValue()
    {
        // Default line spacing value used when none is given.
        return 202d;
    }
}
