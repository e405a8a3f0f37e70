/*
 * Reports a size made of horizontal and vertical values, which default to the DPI. Each DPI is
 * derived from those values times 96, rounded up, so 1.5 gives 144.
 */
using ZenviNor;
using System;

#nullable disable
internal abstract class SizedElementBase : CadRasterImage2, ISizeProvider
{
  public SizeF GetSize() => new SizeF(this.GetHorizontal(), this.GetVertical());

  public virtual float GetHorizontal() => (float) this.GetDpiX();

  public virtual float GetVertical() => (float) this.GetDpiY();

  public override int GetDpiX() => (int) Math.Ceiling((double) (this.GetHorizontal() * 96f));

  public override int GetDpiY() => (int) Math.Ceiling((double) (this.GetVertical() * 96f));
}
