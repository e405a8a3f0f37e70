/*
 * Exception carrying one fixed message from the string table.
 */
#nullable disable
internal sealed class NamedPlaceholder : ExceptionBase
{
  internal NamedPlaceholder()
    : base(StringTable.cgza(1247617259))
  {
  }
}
