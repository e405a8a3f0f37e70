/*
 * Mutable style state holding an owner, a graphics mode, scale, rotation, flag bits and a
 * TextRecord2 array, with value equality. Equals accepts only an object of the exact same runtime
 * type and then defers to IsEqualTo. Every field has a setter, so changing one after the object is
 * stored in a hashed collection changes its hash.
 */
using System;

internal sealed class LayoutState2 : StyleBase2
{
	private GridBox owner;

	private GraphicsMode layout;

	private float scale;

	private float rotation;

	private uint flags;

	private TextRecord2[] items;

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

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public TextRecord2[] GetItems()
	{
		return items;
	}

	public void SetItems(TextRecord2[] value)
	{
		items = value;
	}

	protected bool IsEqualTo(LayoutState2 other)
	{
		// The base state is compared through IsSameAs before any field is checked. Floats are
		// compared with Equals, so two NaN values count as equal.
		if (IsSameAs(other) && object.Equals(owner, other.owner) && layout == other.layout && scale.Equals(other.scale) && rotation.Equals(other.rotation) && flags == other.flags)
		{
			// Items are compared by content, matching the content-based hash.
			return TextLayout2.ArraysEqual(items, other.items);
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
		// The exact type check means that another StyleBase2 type never equals this one.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((LayoutState2)obj);
	}

	public override int GetHashCode()
	{
		// Each step multiplies by 397 and XORs in the next field; a null owner or items adds zero.
		// Items hash by content, not array reference.
		return (((((base.GetHashCode() * 397 ^ ((owner != null) ? owner.GetHashCode() : 0)) * 397 ^ (int)layout) * 397 ^ scale.GetHashCode()) * 397 ^ rotation.GetHashCode()) * 397 ^ (int)flags) * 397 ^ ArrayHelper.GetArrayHashCode(items);
	}
}
