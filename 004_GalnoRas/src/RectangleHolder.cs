/*
 * Holds one floating-point rectangle as bounds on top of ContextHolder, read and written through
 * GetBounds2 and SetBounds2.
 */
using System.Drawing;
using ZenbeMex.Layout;

internal sealed class RectangleHolder : ContextHolder
{
  private RectangleF bounds;

  internal RectangleF GetBounds2() => this.bounds;

  internal void SetBounds2(RectangleF value) => this.bounds = value;
}
