/*
 * Parses a clip property value from a node tree. The accepted forms are one fixed value for node
 * kind 12, a keyword equal to the default value's text, or a four-operand form that yields a
 * QuadArgumentNode. ParseNamedValue parses each operand of the four-operand form, taking the same
 * keyword or passing the node to the base parser.
 */
using System;

internal sealed class ClipOperationReader : CssProperty {
	
	public ClipOperationReader() : 
			base() {
	}
	
	public override string GetOperationName() {
		return StringTable.GetString(1522937488);
	}
	
	public override CssProperty2 GetOperationKind() {
		return CssProperty2.Clip;
	}
	
	public override bool IsComposite() {
		return false;
	}
	
	public override ValueCodeBase GetDefaultValue() {
		return CssValues.CssValueSet.auad;
	}
	
	public override ValueCodeBase ParseOperand(INodeTree node, StyleResolver resolver) {
		// The node's depth code picks the form, and any code other than 12, 35 or 38 throws
		// through dihg.
		short kind = node.GetDepth();
		switch (kind) {
			case 12:
				return CssValues.CssValueSet.atzb;
			case 35:
				if (node.GetLabel().Equals(CssValues.CssValueSet.auad.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)) {
					return CssValues.CssValueSet.auad;
				}
				throw this.dihe(node.GetLabel());
			// The first operand is the node after this one. Each later operand is the first child
			// of a kind-0 separator, which is itself the first child of the previous operand. The
			// order is top, right, bottom, left, and any missing link throws.
			case 38:
				node = node.GetNext();
				if ((node == null)) {
					throw this.dihh(StringTable.GetString(1522948059));
				}
				TypedRecord top = this.ParseNamedValue(node, resolver);
				node = node.GetFirstChild();
				if (((node == null) 
							|| (node.GetDepth() != 0))) {
					throw this.dihh(StringTable.GetString(1522948059));
				}
				node = node.GetFirstChild();
				if ((node == null)) {
					throw this.dihh(StringTable.GetString(1522948059));
				}
				TypedRecord right = this.ParseNamedValue(node, resolver);
				node = node.GetFirstChild();
				if (((node == null) 
							|| (node.GetDepth() != 0))) {
					throw this.dihh(StringTable.GetString(1522948059));
				}
				node = node.GetFirstChild();
				if ((node == null)) {
					throw this.dihh(StringTable.GetString(1522948059));
				}
				TypedRecord bottom = this.ParseNamedValue(node, resolver);
				node = node.GetFirstChild();
				if (((node == null) 
							|| (node.GetDepth() != 0))) {
					throw this.dihh(StringTable.GetString(1522948059));
				}
				node = node.GetFirstChild();
				if ((node == null)) {
					throw this.dihh(StringTable.GetString(1522948059));
				}
				TypedRecord left = this.ParseNamedValue(node, resolver);
				// A child after the fourth operand means an extra argument, so the value is
				// rejected.
				node = node.GetFirstChild();
				if ((node != null)) {
					throw this.dihh(StringTable.GetString(1522948059));
				}
				return new QuadArgumentNode(top, right, bottom, left);
			default:
				throw this.dihg(node);
		}
	}

	/// <summary>
	/// The keyword match ignores case. Any other node goes to the base parser, and its result must
	/// be a TypedRecord or the cast throws.
	/// </summary>
	internal TypedRecord ParseNamedValue(INodeTree node, StyleResolver resolver) {
		if ((node.GetDepth() == 35)) {
			if (node.GetLabel().Equals(CssValues.CssValueSet.auad.GetStringValue(), StringComparison.InvariantCultureIgnoreCase)) {
				return CssValues.CssValueSet.auad;
			}
			throw this.dihe(node.GetLabel());
		}
		return ((TypedRecord)(base.ParseOperand(node, resolver)));
	}
}
