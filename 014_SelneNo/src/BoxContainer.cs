/*
 * Keeps an ordered list of positioned children and serves as its own enumerator over them. The
 * add, insert and remove methods edit the list directly. GetEnumerator resets a cursor field and
 * returns the container itself, so each foreach starts at the first child and every enumeration of
 * one container shares that cursor. GetChildNodes walks the children this way and joins the nodes
 * each child returns, in child order.
 */
using System.Collections;
using System.Collections.Generic;
using ns139.jx.ns180.ns183;

namespace ns186.jx.ns45.ns13.ns166.ns167.ns168.ns169.ns170.ns171.ns172.ns173.ns174.ns175.ns176.ns177.ns178.ns179.ns180.ns181.ns182.ns183.ns184.ns185.ns186.ns187.ns188.ns189.ns190.ns191.ns192.ns193.ns194.ns195.ns196.ns197.ns198.ns199.ns200.ns201.ns202.ns203.ns204.ns37.ns38.ns39.ns40.ns41.ns42.ns43.ns44.ns45.ns46.ns47.ns48.ns49.ns50.ns51.ns52.ns53.ns54.ns55.ns56.ns57.ns58.ns59.ns60.ns61.ns62.ns63.ns64.ns65.ns66.ns67.ns68.ns69.ns70.ns71.ns72.ns73.ns74.ns75.ns76.ns77.ns78.ns79.ns80.ns81.ns82.ns83.ns24.ns25.ns26.ns27.ns28.ns29.ns30.ns31.ns32.ns33.ns34.ns35.ns36.ns0;

internal abstract class BoxContainer : PositionedElement, IEnumerable, IEnumerator
{
	private readonly List<PositionedElement> children = new List<PositionedElement>();

	/// <summary>
	/// Enumerator cursor: -1 means before the first child, and MoveNext sets it back to -1 once it
	/// runs past the end.
	/// </summary>
	private int position = -1;

	public virtual int ChildCount()
	{
		return children.Count;
	}

	public virtual PositionedElement GetChild(int index)
	{
		return children[index];
	}

	public virtual PositionedElement AddChild(PositionedElement child)
	{
		children.Add(child);
		return child;
	}

	public virtual void RemoveChild(PositionedElement child)
	{
		children.Remove(child);
	}

	public virtual PositionedElement InsertChild(int index, PositionedElement child)
	{
		children.Insert(index, child);
		return child;
	}

	public virtual void RemoveChildAt(int index)
	{
		children.RemoveAt(index);
	}

	public virtual void ClearChildren()
	{
		children.Clear();
	}

	public IEnumerator GetEnumerator()
	{
		Reset();
		return this;
	}

	public bool MoveNext()
	{
		position++;
		if (position >= children.Count)
		{
			Reset();
			return false;
		}
		return true;
	}

	public void Reset()
	{
		position = -1;
	}

	/// <summary>
	/// Valid only after MoveNext has returned true; at -1 the list indexer throws.
	/// </summary>
	public object Current => children[position];

	public override SceneNode[] GetChildNodes()
	{
		List<SceneNode> list = new List<SceneNode>();
		foreach (object item in this)
		{
			SceneNode[] childNodes = ((PositionedElement)item).GetChildNodes();
			list.AddRange(childNodes);
		}
		return list.ToArray();
	}
}
