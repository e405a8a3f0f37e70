/// <summary>
/// Profile with a fixed string-table name, flag false, null third argument and
/// ConditionFactory.alac.
/// </summary>
internal sealed class DefaultFontFace : ProfileBase
{
  internal DefaultFontFace()
    : base(StringTable.cgza(1247617475), false, null, ConditionFactory.alac)
  {
  }
}
