/*
 * Implements ada for one Field: picks an Inline tied to the field, and builds a dda object only
 * for field types that fha.A accepts, choosing the object type with fha.s.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldRunSource : ada
{
  private readonly Field field;

  internal FieldRunSource(Field field) => this.field = field;

  public Inline ada1RIa()
  {
    // Fallback order: the first Run in the field's result, then the Inline just before Start, then
    // End.
    foreach (Node node in this.field.R(Wea.Result))
    {
      if (node.NodeType == NodeType.Run)
        return (Inline) node;
    }
    if (this.field.Start.PreviousSibling is Inline previousSibling)
      return previousSibling;
    return this.field.End;
  }

  public dda ada1RIb()
  {
    if (!fha.A(this.field.Type))
      return null;
    this.field.y(true);
    if (fha.s(this.field.Type))
      return new tha(this.field.W());
    return new Eha(this.field.W(), this.field.X(), this.field.Y());
  }
}
