/*
 * Bundles a resolvable node, a result bundle, a type mapping, a converter, a replace flag and a
 * replacement object, all fixed once by the private constructor.
 */
#nullable disable
internal sealed partial class ListBinding : IObjectHolder, ExpressionTarget
{
  private readonly ResolvableNode node;
  private readonly ResultBundle results;
  private readonly TypeMapping typeMapping;
  private readonly ListBinding.ValueConverter converter;
  private readonly bool useReplace;
  private readonly object replacement;

  private ListBinding(ResolvableNode node, ResultBundle results, TypeMapping typeMapping, ListBinding.ValueConverter converter, bool useReplace, object replacement)
  {
    this.node = node;
    this.results = results;
    this.typeMapping = typeMapping;
    this.converter = converter;
    this.useReplace = useReplace;
    this.replacement = replacement;
  }
}
