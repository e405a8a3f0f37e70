/*
 * Abstract node in a linked structure whose parent, sibling and owning-container references are
 * plain fields; each setter assigns one field and leaves the other side of the link as it was.
 * Subclasses supply copying, style visiting and resetting, and CopyWithMap wraps Copy so tracked
 * nodes can record their copies.
 */
using System.Collections;

internal abstract class ChainNode2
{
	private ChainNode2 _parent;
	private ChainNode2 _sibling;
	private ContainerNode _listener;

	protected abstract ChainNode2 Copy(IShapeMapper mapper);

	internal abstract void Accept(ICellStyle style);

	internal abstract void Reset();

	/// <summary>
	/// Only a key already in the map is overwritten with the copy, so the caller must seed the map
	/// with the tracked originals. Untracked nodes, which the base IsTracked default makes every
	/// node, never touch it.
	/// </summary>
	internal virtual ChainNode2 CopyWithMap(IDictionary map, IShapeMapper mapper)
	{
		ChainNode2 node = Copy(mapper);

		if (IsTracked())
		{
			if (map.Contains(this))
			{
				map[this] = node;
			}
		}

		return node;
	}

	internal void RemoveFromOwner()
	{
		if (this._listener != null)
		{
			this._listener.RemoveRange(this, this);
		}
	}

	internal ChainNode2 GetParent()
	{
		return this._parent;
	}

	internal void SetParent(ChainNode2 parent)
	{
		this._parent = parent;
	}

	internal ChainNode2 GetSibling()
	{
		return this._sibling;
	}

	internal void SetSibling(ChainNode2 sibling)
	{
		this._sibling = sibling;
	}

	internal ContainerNode GetListener()
	{
		return this._listener;
	}

	internal void SetListener(ContainerNode listener)
	{
		this._listener = listener;
	}

	internal virtual bool IsTracked()
	{
		return false;
	}

	internal virtual DefaultValue GetDefaultValue()
	{
		return default(DefaultValue);
	}
}
