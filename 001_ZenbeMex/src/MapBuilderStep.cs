/// <summary>
/// Loads a new ContentMap from the step's source and adds it as an entry.
/// </summary>
internal sealed class MapBuilderStep : BuildStepBase
{
    public MapBuilderStep()
    {
    }

    protected override void BuildContent()
    {
        ContentMap map = new ContentMap();
        map.Load(GetSource());
        AddEntry(map);
    }
}
