/*
 * Two lookups from a TextFormat to a ColorValue2.
 */
#nullable disable
internal interface IInserter
{
  ColorValue2 Lookup(TextFormat format);

  ColorValue2 LookupAll(TextFormat format);
}
