/*
 * Holds an ordered list of drawable children, sets each child's target to this node when it is
 * added, and renders them in insertion order.
 */
using System.Collections;

internal abstract class GraphicNode : IDrawable
{
	private ArrayList children = new ArrayList();

	protected GraphicNode()
	{
	}

	public override void Render(ReportVisitor visitor)
	{
		foreach (IDrawable item in children)
		{
			item.Render(visitor);
		}
	}

	public int AddChild(IDrawable child)
	{
		if (child == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-187857018));
		}
		child.SetTarget(this);
		return children.Add(child);
	}

	public void AddChildren(IDrawable[] items)
	{
		// A null item throws partway through, leaving the earlier items already added.
		for (int i = 0; i < items.Length; i++)
		{
			AddChild(items[i]);
		}
	}

	protected virtual bool IsAcceptable(IDrawable item)
	{
		return false;
	}

	[System.Runtime.CompilerServices.IndexerName("Child")]
	public IDrawable this[int index]
	{
		get
		{
			return (IDrawable)children[index];
		}
	}

	public int GetChildCount()
	{
		return children.Count;
	}

	public ArrayList GetChildList()
	{
		// Returns the live list, so changes made through it bypass AddChild and its target setup.
		return children;
	}
}
