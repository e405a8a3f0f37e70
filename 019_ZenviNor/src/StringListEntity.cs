/*
 * Copies the string value of every NodeList item, in order, into the list that GetNames returns.
 * The value must be a NodeList whose items are KeyedPropertyBase, or the casts throw.
 */
#pragma warning disable

internal sealed class StringListEntity : TypedWrapper
{
  private System.Collections.Generic.IList<string> names;

  private StringListEntity(CodedValue value)
    : base(value)
  {
    this.names = (System.Collections.Generic.IList<string>) new System.Collections.Generic.List<string>();
    foreach (CodedValue item in (NodeList) value)
      this.names.Add(((KeyedPropertyBase) item).GetStringValue());
  }

  internal static StringListEntity Create(CodedValue value) => new StringListEntity(value);

  public System.Collections.Generic.IList<string> GetNames() => this.names;
}
