/// <summary>
/// Named base whose name is always one fixed string-table entry.
/// </summary>
internal sealed class DefaultNameHolder : NamedBase
{
    internal DefaultNameHolder()
        : base(StringTable.cgza(1247618364))
    {
    }
}
