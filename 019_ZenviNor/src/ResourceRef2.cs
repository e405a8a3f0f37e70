/// <summary>
/// Value that carries a PolyFillMode handle. Equals requires the exact same runtime type, base
/// equality through IsSameAs and equal handles; GetHashCode multiplies the base hash by 397 and
/// XORs in the handle's integer value. ToString places the base text and the handle into a resource
/// format string.
/// </summary>
internal sealed class ResourceRef2 : ValueBase3
{
  private PolyFillMode handle;

  internal PolyFillMode GetHandle()
  {
    return this.handle;
  }

  internal void SetHandle(PolyFillMode value) => this.handle = value;

  public override string ToString()
  {
    string format = ResourceStrings2.GetString(-923736736);
    object baseString = (object) base.ToString();
    object handleValue = (object) this.GetHandle();
    return string.Format(format, baseString, handleValue);
  }

  protected bool IsSameHandle(ResourceRef2 other)
  {
    return this.IsSameAs(other) && this.handle == other.handle;
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    if ((object) this == obj)
      return true;
    if (obj.GetType() != this.GetType())
      return false;
    return this.IsSameHandle((ResourceRef2) obj);
  }

  public override int GetHashCode()
  {
    int hashCode = base.GetHashCode();
    return hashCode * 397 ^ (int) this.handle;
  }
}
