/*
 * Holds a non-null collection as a list produced by TCb.h, returns another TCb.h result from b(),
 * and renders the held list between fixed text pieces followed by a closing bracket.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class CollectionValue : rDb
{
	private readonly IList items;

	public CollectionValue(ICollection items)
	{
		if (items == null)
		{
			throw new ArgumentNullException(iEb.i(-612643922));
		}
		// A null argument is rejected before TCb.h is reached.
		this.items = TCb.h(items);
	}

	public ICollection b()
	{
		return TCb.h(this.items);
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(iEb.i(-612643941));
		stringBuilder.Append(iEb.i(-612643853) + this.items + iEb.i(-612975658));
		stringBuilder.Append(']');
		return stringBuilder.ToString();
	}
}
