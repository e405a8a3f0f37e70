/// <summary>
/// Field-only record of a string key and a string value.
/// </summary>
internal sealed class Tag
{
    internal string Key;

    internal string Value;
}
