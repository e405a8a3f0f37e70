/// <summary>
/// Abstract layout base whose constructor runs the base constructor and then ResolveText on
/// context.GetCache().bqub().
/// </summary>
internal abstract class ScaledLayerBase : ShapeLayoutBase
{
    protected int layerCount;
    protected float scaleX;
    protected float scaleY;

    protected ScaledLayerBase(LoadContext2 context) : base(context)
    {
        ResolveText(context.GetCache().bqub());
    }
}
