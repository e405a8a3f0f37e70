/// <summary>
/// Always reports the fixed node kind.
/// </summary>
internal sealed class FixedKindProvider : ShapeElement 
{
    public FixedKindProvider() { }
    internal override NodeKind CreateNode()
    {
        return NodeKind.Fixed;
    }
}
