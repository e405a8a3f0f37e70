/// <summary>
/// A NamedFormat preset with a fixed name and the default array builder.
/// </summary>
internal sealed class DefaultFieldRun : NamedFormat
{
  internal DefaultFieldRun()
    : base(StringTable.GetString(1247617719), false, null, ArrayBuilder.Default)
  {
  }
}
