/*
 * Holds an owner and an ArrayList of GridPosition values that GetItems hands out directly.
 * CopyFrom appends the source's positions after any existing ones, then takes over the source's
 * owner.
 */
using System.Collections;

internal sealed class ConfigurationHolder
{
	internal ConfigurationHolder()
	{
		this.items = new ArrayList();
	}

	internal IDocumentOwner GetOwner()
	{
		return this.owner;
	}

	internal void SetOwner(IDocumentOwner owner)
	{
		this.owner = owner;
	}

	internal ArrayList GetItems()
	{
		return this.items;
	}

	internal void CopyFrom(ConfigurationHolder source)
	{
		if (source.items != null && source.items.Count > 0)
		{
			for (int i = 0; i < source.items.Count; i++)
			{
				// A non-GridPosition item makes this cast throw.
				GridPosition position = (GridPosition)source.items[i];
				this.items.Add(position);
			}
		}
		this.owner = source.owner;
	}

	private IDocumentOwner owner;

	private ArrayList items;
}
