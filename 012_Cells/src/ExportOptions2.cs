/*
 * Holds export settings: a sheet, styles, a title, a separator, a footer, and row and column
 * lists. Both constructors pass the same kind, (arf)16, to the base.
 */
using System.Collections;

internal sealed class ExportOptions2 : htx
{
  internal exu Sheet;
  internal gjc Styles;
  internal string Title = string.Empty;
  internal string Separator = StringTable.buhs(-1669351892);
  internal string Footer = string.Empty;
  internal ArrayList Rows = new ArrayList();
  internal ArrayList Columns = new ArrayList();

  internal ExportOptions2()
    : base((arf) 16)
  {
  }

  internal ExportOptions2(Style2 style)
    : base((arf) 16, style)
  {
  }
}
