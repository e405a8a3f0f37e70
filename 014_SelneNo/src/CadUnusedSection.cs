/// <summary>
/// Holds no fields, and its constructor only calls the Object constructor.
/// </summary>
internal sealed class CadUnusedSection
{
    public CadUnusedSection()
        : base()
    {
        return;
    }
}
