/// <summary>
/// Item kind whose code is 43, with no other behavior of its own.
/// </summary>
internal sealed class FlagCommand : ItemKindBase
{
    internal override double GetCode()
    {
        return 43d;
    }
}
