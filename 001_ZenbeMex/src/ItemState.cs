/*
 * Glow effect item whose flag, ratio and color are all stored in a ValueSlot, which starts
 * disabled. The slot is included in equality and hashing, and Duplicate clones it.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ItemState : ItemBase2
{
	private ValueSlot valueStore = new ValueSlot();

	internal ItemState()
	{
		valueStore.Enabled(false);
	}

	public override bool Equals(object d)
	{
		if (!base.Equals(d))
		{
			return false;
		}
		// Beyond the base checks, two items are equal only when their slots are equal.
		return object.Equals(((ItemState)d).Store(), Store());
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() ^ Store().GetHashCode();
	}

	internal override ItemBase2 Duplicate()
	{
		// MemberwiseClone copies the slot reference. Replacing it with a clone keeps the copy's
		// setters from changing the original's slot.
		ItemState itemState = (ItemState)MemberwiseClone();
		if (valueStore != null)
		{
			itemState.valueStore = (ValueSlot)valueStore.Clone();
		}
		return itemState;
	}

	[SpecialName]
	internal override EffectKindEnum Kind()
	{
		return EffectKindEnum.Glow;
	}

	internal bool Flag()
	{
		return valueStore.Flag();
	}

	internal void Flag(bool d)
	{
		valueStore.Flag(d);
	}

	internal double Ratio()
	{
		return valueStore.Ratio();
	}

	internal void Ratio(double d)
	{
		valueStore.Ratio(d);
	}

	internal ColorValue Handle()
	{
		return valueStore.Handle();
	}

	internal void Handle(ColorValue d)
	{
		valueStore.Handle(d);
	}

	internal ValueSlot Store()
	{
		return valueStore;
	}
}
