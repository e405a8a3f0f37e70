/*
 * Attribute of kind 9; Execute passes zero and the negated dpud() value to a GeometryTransform's
 * dhmb.
 */
#nullable disable
internal sealed class ElementShiftOperation : AttributeBase
{
  public ElementShiftOperation(AttributeSource2 source)
    : base((AttributeKind) 9, source, 0)
  {
  }

  internal override void Execute()
  {
    new GeometryTransform(this.evpu()).dhmb(0f, -this.evpu().cfgh().dpud());
  }
}
