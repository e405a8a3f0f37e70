/*
 * An immutable pairing of a style node and a typed value, set once in the constructor and exposed
 * through two getters.
 */
#nullable disable
namespace ZenbeMex
{
  internal sealed class FieldContext4
  {
    private readonly IStyleNode styleNode;
    private readonly ITypedValue typedValue;

    internal FieldContext4(IStyleNode node, ITypedValue value)
    {
      this.styleNode = node;
      this.typedValue = value;
    }

    internal IStyleNode GetStyleNode() => this.styleNode;

    internal ITypedValue GetTypedValue() => this.typedValue;
  }
}
