/// <summary>
/// Holds a render target fixed at construction together with a mutable scale factor that starts at
/// 1.
/// </summary>
internal abstract class ScaledSourceBase
{
private readonly RenderTarget source;
private float scale;
protected ScaledSourceBase(RenderTarget source)
{
this.source = source;
scale = 1f;
}
internal RenderTarget GetSource()
{
return source;
}
internal void SetScale(float value)
{
scale = value;
}
internal float GetScale()
{
return scale;
}
}
