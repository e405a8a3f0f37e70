/*
 * Stores one color space object and one short value, each read and replaced through same-named
 * overloads, while the parent state goes to the base.
 */
#nullable disable
internal sealed class NodeLink : ParentState
{
  private ColorSpaceObject link;
  private short index;

  internal NodeLink(ParentState parent)
    : base(parent)
  {
  }

  internal ColorSpaceObject Link()
  {
    return this.link;
  }

  internal void Link(ColorSpaceObject _processor)
  {
    this.link = _processor;
  }

  internal short Index() => this.index;

  internal void Index(short flags) => this.index = flags;
}
