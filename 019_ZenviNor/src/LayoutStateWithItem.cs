/*
 * Mutable style state holding an owner, a graphics mode, scale and rotation, and a single
 * TextRecord2 instead of an array, with value equality on every field plus the base state.
 */
using System;

internal sealed class LayoutStateWithItem : StyleBase2
{
	private GridBox owner;

	private GraphicsMode layout;

	private float scale;

	private float rotation;

	private TextRecord2 item;

	public GridBox GetOwner()
	{
		return owner;
	}

	public void SetOwner(GridBox value)
	{
		owner = value;
	}

	public GraphicsMode GetLayout()
	{
		return layout;
	}

	public void SetLayout(GraphicsMode value)
	{
		layout = value;
	}

	public float GetScale()
	{
		return scale;
	}

	public void SetScale(float value)
	{
		scale = value;
	}

	public float GetRotation()
	{
		return rotation;
	}

	public void SetRotation(float value)
	{
		rotation = value;
	}

	public TextRecord2 GetItem()
	{
		return item;
	}

	public void SetItem(TextRecord2 value)
	{
		item = value;
	}

	protected bool IsEqualTo(LayoutStateWithItem other)
	{
		// Floats are compared with Equals, so two NaN values count as equal. The owner is compared
		// with the null-safe object.Equals.
		if (IsSameAs(other) && object.Equals(owner, other.owner) && layout == other.layout && scale.Equals(other.scale) && rotation.Equals(other.rotation))
		{
			// Two null items are equal, and a null item equals nothing else; otherwise the item's
			// own Equals decides.
			return object.Equals(item, other.item);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((LayoutStateWithItem)obj);
	}

	public override int GetHashCode()
	{
		// Each step multiplies by 397 and XORs in the next field; a null owner or a null item adds
		// zero.
		return ((((base.GetHashCode() * 397 ^ ((owner != null) ? owner.GetHashCode() : 0)) * 397 ^ (int)layout) * 397 ^ scale.GetHashCode()) * 397 ^ rotation.GetHashCode()) * 397 ^ ((item != null) ? item.GetHashCode() : 0);
	}
}
