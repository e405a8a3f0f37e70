/*
 * Abstract style definition whose subclasses supply a kind id, name, order and resolution against
 * a document store, while the base keeps a settable CSS rule and reports non-compound by default.
 */
using System.Runtime.CompilerServices;

internal abstract class ResourceReferenceBase : StyleDefinition
{
	private CssRuleBase style;

	[SpecialName]
	public abstract int GetKindId();

	[SpecialName]
	public abstract string GetName();

	[SpecialName]
	public abstract int GetOrder();

	public abstract bool Resolve(IDocumentStore store, string name);

	protected CssRuleBase GetStyle()
	{
		return style;
	}

	public virtual void SetStyle(CssRuleBase value)
	{
		style = value;
	}

	public virtual bool IsCompound()
	{
		return false;
	}
}
