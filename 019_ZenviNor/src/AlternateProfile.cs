/*
 * Subclass of ItemKindBase whose __n0eedc3885a238fdf3f77b451 override returns 563.0.
 */
#nullable disable

internal sealed class AlternateProfile : ItemKindBase
{
  internal override double __n0eedc3885a238fdf3f77b451() => 563.0;
}
