/*
 * Refreshes a field's result. When Format.ffjg accepts a cursor over the current result, fkc.eymc
 * processes the outcome; otherwise the painter captured at construction, if any, paints ffcs. In
 * both cases ffdn().cgvl() runs last.
 */
#nullable disable
internal sealed class FieldUpdater2 : FieldResult2
{
  private readonly IPainter painter;

  internal FieldUpdater2(ZenbeMex.Fields.Field field)
    : base(field)
  {
    this.painter = this.ecmv().Format.ffjg().bbxe();
  }

  internal override void Update()
  {
    CursorWrapper cursor = new CursorWrapper(this.ecmv().Result);
    tii result;
    if (this.ecmv().Format.ffjg((FieldValueBase) cursor, out result))
    {
      new fkc(this.ecmv(), result).eymc();
    }
    else
    {
      if (this.painter != null)
        this.painter.Paint(this.ecmv().ffcs());
    }
    this.ecmv().ffdn().cgvl();
  }
}
