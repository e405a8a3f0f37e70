/*
 * Groups model items into one composite part; Flatten walks the children in list order and lazily
 * yields all of their parts.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class CompositeItem : ModelItem
{
	private readonly List<ModelItem> items;

	public override PartKind Kind
	{
		get
		{
			return PartKind.Composite;
		}
	}

	/// <summary>
	/// Returns the stored list itself, so edits to it change this composite.
	/// </summary>
	public List<ModelItem> GetChildren()
	{
		return items;
	}

	public override IEnumerable<Part> Flatten()
	{
		foreach (ModelItem item in items)
		{
			foreach (Part part in item.Flatten())
			{
				yield return part;
			}
		}
	}
}
