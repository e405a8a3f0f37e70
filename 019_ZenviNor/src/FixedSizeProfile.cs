/*
 * Registered entity with the constant value 91.0 and a label taken from resource strings.
 */
#nullable disable

internal sealed class FixedSizeProfile : RegisteredEntity
{
  internal override double __n0eedc3885a238fdf3f77b451() => 91.0;

  internal override string GetLabel() => ResourceStrings2.GetString(-923452276);
}
