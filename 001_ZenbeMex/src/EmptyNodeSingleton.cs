/// <summary>
/// Represents a null component.
/// </summary>
internal sealed class EmptyNodeSingleton : Geometry2
{
    /// <summary>
    /// A private constructor plus the static field mean GetInstance hands out one shared object.
    /// </summary>
    private EmptyNodeSingleton() { }
    private static readonly EmptyNodeSingleton instance = new EmptyNodeSingleton();
    public override void Visit(IGeometryBuilder v)
    {
        // Nothing is emitted; the builder is just told to end.
        v.End();
    }

    public override Geometry2 VisitNode(TransformMatrix v)
    {
        // Transforms leave it unchanged.
        return this;
    }

    public override bool IsSingleton()
    {
        return true;
    }

    public static EmptyNodeSingleton GetInstance()
    {
        return instance;
    }
}
