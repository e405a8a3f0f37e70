/// <summary>
/// Item kind whose GetLength always returns 145, independent of any state.
/// </summary>
internal sealed class FixedLengthRecord : ItemKindBase
{
    internal override double GetLength()
    {
        return 145d;
    }
}
