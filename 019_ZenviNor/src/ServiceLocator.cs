/// <summary>
/// Creates a single DefaultComponentHandler that receives this painter, and returns that same
/// instance from every GetInner call.
/// </summary>
internal sealed class ServiceLocator : ContextPainter
{
 private readonly ShapeRenderer9 inner;
 public ServiceLocator()
 {
  inner = new DefaultComponentHandler(this);
 }
 [System.Runtime.CompilerServices.SpecialName] public override ShapeRenderer9 GetInner()
 {
  return this.inner;
 }
}
