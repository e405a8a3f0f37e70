/// <summary>
/// Writes nothing at section end and keeps base initialization unchanged.
/// </summary>
internal sealed class PlaceholderHandler : CadHeaderWriter2
{

    protected override void WriteSectionEnd()
    {
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
    }
}
