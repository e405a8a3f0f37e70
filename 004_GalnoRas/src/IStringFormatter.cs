/// <summary>
/// Formats a string together with an integer index.
/// </summary>
internal interface IStringFormatter
{
  string FormatIndexed(int p0, string p1);
}
