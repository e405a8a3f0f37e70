/// <summary>
/// Variant that holds another Variant and reports 14 from Value(). Assign copies the source's
/// declared type first, then accepts only a source whose TypeId() is 14, taking its wrapped value.
/// For any other source it throws ArgumentOutOfRangeException after the declared type has already
/// changed. Clone copies the wrapped value and the declared type.
/// </summary>
internal sealed class ObjectWrapper : ValueAccessorBase
{
  private Variant wrappedValue;

  public Variant WrappedValue()
  {
    return this.wrappedValue;
  }

  public void WrappedValue(Variant a)
  {
    this.wrappedValue = a;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override int Value()
  {
    return 14;
  }

  public override Variant Assign(Variant value)
  {
    this.DeclaredType(value.DeclaredType());
    int num = value.TypeId();
    if (num == 14)
      this.WrappedValue(((ObjectWrapper) value).WrappedValue());
    else
      throw new System.ArgumentOutOfRangeException();
    return (Variant) this;
  }

  public override Variant Clone()
  {
    ObjectWrapper cp = new ObjectWrapper();
    cp.WrappedValue(this.WrappedValue());
    cp.DeclaredType(this.DeclaredType());
    return (Variant) cp;
  }
}
