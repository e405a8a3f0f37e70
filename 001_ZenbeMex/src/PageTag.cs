/// <summary>
/// Plain data holder pairing a uint Key with Label2 and Value2 strings.
/// </summary>
internal sealed class PageTag : ReferenceBase
{
    internal uint Key;
    internal string Label2;
    internal string Value2;
}
