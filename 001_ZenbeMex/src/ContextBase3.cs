/// <summary>
/// Abstract link in a chain of contexts, each giving a style transform and its parent.
/// </summary>
internal abstract class ContextBase3
{
    internal abstract IMatrixTransform GetStyle();

    internal abstract ContextBase3 GetParent();
}
