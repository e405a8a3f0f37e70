/// <summary>
/// Field-only record of two strings, Left and Right, with no logic.
/// </summary>
internal sealed class Pair
{
    internal string Left;

    internal string Right;
}
