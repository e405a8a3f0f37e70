/*
 * Maps one Cloneable to another Cloneable through a single method.
 */
#nullable disable
internal interface ICloner
{
  Cloneable Map(Cloneable source);
}
