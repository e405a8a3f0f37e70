/*
 * Passes a GUj source to the base and always reports oUn.Rectangular.
 */
using System.Runtime.CompilerServices;
internal sealed class RectangularItem : PUn {
  public RectangularItem(GUj source) : base(source) {
  }
  [SpecialName]
  public override oUn PUniFb() {
    return oUn.Rectangular;
  }
}
