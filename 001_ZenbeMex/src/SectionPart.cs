/// <summary>
/// Builds its content by applying new FillSettings(true) to it and then adding those settings as an
/// entry.
/// </summary>
internal sealed class SectionPart : TaskBase
{
    public SectionPart()
    {
    }

    protected override void BuildContent()
    {
        FillSettings settings = new FillSettings(true);
        settings.Apply(GetContent());
        AddEntry(settings);
    }
}
