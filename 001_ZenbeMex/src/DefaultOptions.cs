/*
 * Passes the name "cssAppearance", true, one symbol and a three-symbol array to the NamedFormat
 * base.
 */
#nullable disable
internal sealed class DefaultOptions : NamedFormat
{
  internal DefaultOptions()
    : base("cssAppearance", true, Value2.TextSymbol088, ArrayBuilder.alaj(new Value2[] { Value2.TextSymbol160, Value2.TextSymbol161, Value2.TextSymbol162 }))
  {
  }
}
