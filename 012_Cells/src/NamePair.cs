/// <summary>
/// Field-only record of two public strings, First and Last.
/// </summary>
internal sealed class NamePair
{
    public string First;

    public string Last;
}
