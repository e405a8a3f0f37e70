/*
 * Caches the SizeF produced by dvsi().dayv() during ApplyLayout and returns it through GetSize;
 * before layout it is SizeF's default of zero by zero.
 */
using System.Drawing;

internal sealed class MeasuredBox : ComponentBase2
{
  private SizeF size;

  public MeasuredBox()
  {
  }

  protected override void ApplyLayout()
  {
    this.SetSize(this.dvsi().dayv());
  }

  public SizeF GetSize()
  {
    return this.size;
  }

  private void SetSize(SizeF value)
  {
    this.size = value;
  }
}
