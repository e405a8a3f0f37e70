/// <summary>
/// Holds a cyn model, created new by the constructor, and an integer revision that callers read and
/// set.
/// </summary>
internal sealed class StateHolder3
{
    private cyn model;
    private int revision;

    public StateHolder3() => SetModel(new cyn());

    public cyn GetModel() => model;

    internal int GetRevision() => revision;

    internal void SetRevision(int value) => revision = value;

    public void SetModel(cyn value) => model = value;
}
