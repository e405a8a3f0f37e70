/// <summary>
/// Abstract base deriving from ChangeNotifier3, whose subclasses supply CreateLayer returning a
/// FloatRect.
/// </summary>
internal abstract class DrawingLayerBase : ChangeNotifier3
{
    public abstract FloatRect CreateLayer();
}
