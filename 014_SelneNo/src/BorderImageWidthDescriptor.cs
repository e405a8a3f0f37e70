/*
 * Resolves the border-image-width property. It is not a shorthand, its keyword table maps "fill"
 * to one fixed value, its default is a one-item list, and token resolution turns a chain of nodes
 * into a list of values.
 */
using Aspose.Css;
using Aspose.Css.Model.Type;

internal sealed class BorderImageWidthDescriptor : TokenResolver {
	static readonly NamedDictionary<ValueCodeBase> entries;

	static BorderImageWidthDescriptor() {
		entries = new NamedDictionary<ValueCodeBase>();
		entries.Set("fill", CssValues.CssValueSet.auad);
	}

	public BorderImageWidthDescriptor() {
	}

	public override string GetPropertyName() => "border-image-width";

	public override CssProperty2 GetPropertyId() {
		return CssProperty2.BorderImageWidth;
	}

	public override bool IsShorthand() => false;

	public override ValueCodeBase GetDefaultValue() => new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.atzd });

	public override NamedDictionary<ValueCodeBase> GetEntries() => entries;

	/// <summary>
	/// Walks the node and then each first child in turn, resolving each one with the base resolver
	/// and collecting the results in order; a null node yields an empty list.
	/// </summary>
	public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver) {
		var list = new ValueList();

		while (node != null) {
			list.ckhk(base.ResolveToken(node, resolver));
			node = node.GetFirstChild();
		}

		return list;
	}
}
