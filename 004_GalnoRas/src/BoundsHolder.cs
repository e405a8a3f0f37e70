/*
 * Holds a single RectangleF bounds value, which callers read and replace through a getter and a
 * setter.
 */
using System.Drawing;

internal sealed class BoundsHolder : ElementLayout {
 RectangleF bounds;
 internal RectangleF GetBounds3() {
  return this.bounds;
 }
 internal void SetBounds3(RectangleF bounds) {
  this.bounds = bounds;
 }
}
