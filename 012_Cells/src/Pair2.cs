/// <summary>
/// Field-only record of a string key and a string value, with no logic.
/// </summary>
internal sealed class Pair2
{
    internal string Key;

    internal string Value;
}
