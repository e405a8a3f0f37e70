/*
 * Sealed FileHeader3 subclass whose one constructor passes its source argument to the base.
 */
#nullable disable

internal sealed class DerivedWrapper : FileHeader3
{
  internal DerivedWrapper(FileHeader3 source) : base(source)
  {
  }
}
