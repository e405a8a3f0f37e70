/*
 * Lazily builds a CurveParameters value once through the subclass's CreateValue and returns that
 * same cached instance on every later call.
 */
#nullable disable
internal abstract class CachedValueHolder
{
  private CurveParameters value;

  protected abstract CurveParameters CreateValue();

  public CurveParameters GetValue()
  {
    if (this.value == null)
      this.value = this.CreateValue();
    return this.value;
  }
}
