/// <summary>
/// Read-only holder for a source and a target Region2 plus a PathBuilder; the constructor stores
/// them as given without checks, and the getters return them.
/// </summary>
internal sealed class ValueTriple
{
    public ValueTriple(Region2 source, Region2 target, PathBuilder options)
    {
        this.source = source;
        this.target = target;
        this.options = options;
    }

    public Region2 GetSource() => this.source;

    public Region2 GetTarget() => this.target;

    public PathBuilder GetOptions() => this.options;

    private readonly Region2 source;
    private readonly Region2 target;
    private readonly PathBuilder options;
}
