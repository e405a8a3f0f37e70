using System;

internal sealed class TextStyleState : ObjectNode
{
	internal String Title = String.Empty;
	internal String Subtitle = String.Empty;
	internal String Footer = String.Empty;
	internal String Caption = StringPool.Lookup(-187856344);

	internal TextStyleState()
		: base((ComponentKind)9)
	{
	}

	internal TextStyleState(ComponentParent parent)
		: base((ComponentKind)9, parent)
	{
	}

	/// <summary>
	/// Copies the texts from another text style state.
	/// </summary>
	/// <param name="node">The node to copy the texts from.</param>
	internal override void Link(ObjectNode node)
	{
		if (node == null || node.acme != (ComponentKind)9)
		{
			return;
		}
		// The kind check above makes this cast valid for any node that gets past it.
		TextStyleState other = (TextStyleState)node;
		this.Title = other.Title;
		this.Subtitle = other.Subtitle;
		this.Footer = other.Footer;
		this.Caption = other.Caption;
	}
}
