/*
 * Bundles a property bag and a cell group with a BorderSet5 resolved once in the constructor by
 * BorderSet5.diib(source, false, borderFactory). The getters only return these three values.
 */
using ZenbeMex;

internal sealed class StyleContext
{
	private readonly BorderSet5 resolvedLayout;

	private readonly PropertyBag5 source;

	private readonly CellGroup context;

	internal StyleContext(PropertyBag5 source, CellGroup context, BorderFactory borderFactory)
	{
		this.source = source;
		this.context = context;
		resolvedLayout = BorderSet5.diib(source, false, borderFactory);
	}

	internal PropertyBag5 GetSource()
	{
		return source;
	}

	internal BorderSet5 GetResolvedLayout()
	{
		return resolvedLayout;
	}

	internal CellGroup GetContext()
	{
		return context;
	}
}
