/// <summary>
/// Field-only record of three public strings with no logic.
/// </summary>
internal sealed class LinkInfo2
{
    public string Source;

    public string Title;

    public string Target;
}
