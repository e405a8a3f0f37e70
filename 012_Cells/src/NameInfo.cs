/// <summary>
/// Derives FullName, Alias and Suffix for a cell in its constructor, with each Suffix made by
/// ColorCodec.agrl from a number. Hyperlink.azpf and azpg supply the name and alias when they are
/// set. Otherwise the cell's kind decides: qcl cells, and kinds other than qcj when assignName is
/// false, take GetName(). qcj cells, and other kinds when assignName is true, get the pooled prefix
/// plus a new Suffix.
/// </summary>
internal class NameInfo
{
    [Tracked]
    internal CellData Source;
    internal string FullName;
    internal string Alias;
    internal string Suffix;
    internal string Fallback;

    internal NameInfo(CellData cell, bool assignName)
    {
      this.Source = cell;
      string prefix = StringPool.Lookup(-187707027);
      if (cell.Hyperlink != null)
      {
        if (cell.Hyperlink.azpf != null)
        {
          this.FullName = cell.Hyperlink.azpf;
          if (cell.Hyperlink.azpg == null && cell.GetKind() == ShapeKind4.qcj)
            this.Suffix = ColorCodec.agrl(ColorCodec.agtz(this.FullName));
        }
        if (cell.Hyperlink.azpg != null)
          this.Alias = cell.Hyperlink.azpg;
        if (this.Suffix == null)
        {
          // This runs when the hyperlink gave no suffix. bajz() is used only when ZIndexCache is
          // under 1024 and differs from it, so an equal value or a ZIndexCache of 1024 or more
          // falls back to GetCachedOrder().
          if (cell.ZIndexCache < 1024 && cell.ZIndexCache != cell.GetDrawingContext().agak().bajz())
            this.Suffix = ColorCodec.agrl(cell.GetDrawingContext().agak().bajz());
          else
            this.Suffix = ColorCodec.agrl(cell.GetCachedOrder());
        }
      }
      if (this.FullName == null)
      {
        ShapeKind4 kind = cell.GetKind();
        if (kind != ShapeKind4.qcl)
        {
          if (kind != ShapeKind4.qcj)
          {
            if (assignName)
            {
              this.Suffix = ColorCodec.agrl(cell.GetDrawingContext().agak().bajz());
              this.FullName = prefix + this.Suffix;
              if (cell.Chart != null)
                cell.Chart.bqlu = this.Suffix;
            }
            else
              this.FullName = cell.GetName();
          }
          else
          {
            this.Suffix = ColorCodec.agrl(cell.GetDrawingContext().agak().bajz());
            this.FullName = prefix + this.Suffix;
          }
        }
        else
          this.FullName = cell.GetName();
      }
      // For a qcl cell without an alias, a fresh Suffix replaces any set earlier and forms the
      // alias.
      if (this.Alias != null || cell.GetKind() != ShapeKind4.qcl)
        return;
      this.Suffix = ColorCodec.agrl(cell.GetDrawingContext().agak().bajz());
      this.Alias = prefix + this.Suffix;
    }
}
