/// <summary>
/// Holds three mutable integer counts as plain fields, with no logic of its own.
/// </summary>
internal sealed class Counters
{
    internal int FirstCount;
    internal int SecondCount;
    internal int ThirdCount;
}
