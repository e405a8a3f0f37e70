/// <summary>
/// Item kind whose default value is always 13.
/// </summary>
internal sealed class DefaultScale4 : ItemKindBase
{
    internal override double GetDefaultValue()
    {
        return 13d;
    }
}
