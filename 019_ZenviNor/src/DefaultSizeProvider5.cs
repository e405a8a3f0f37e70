/// <summary>
/// Supplies the fixed value 174.0 through its single override.
/// </summary>
internal sealed class DefaultSizeProvider5 : ItemKindBase
{
  [global::System.Runtime.CompilerServices.SpecialName]
  internal override double __n0eedc3885a238fdf3f77b451()
  {
    return 174.0;
  }
}
