/// <summary>
/// Holds a parent link, an int value and an array of 32 int slots created in the constructor;
/// GetSlots returns that same array, so callers can change its contents.
/// </summary>
internal sealed class TreeNode13
{
	private TreeNode13 parent;

	private int value;

	private int[] slots;

	internal TreeNode13()
	{
		SetSlots(new int[SlotCount()]);
	}

	internal TreeNode13 GetParent()
	{
		return parent;
	}

	internal void SetParent(TreeNode13 node)
	{
		parent = node;
	}

	internal int GetValue()
	{
		return value;
	}

	internal void SetValue(int newValue)
	{
		value = newValue;
	}

	internal int[] GetSlots()
	{
		return slots;
	}

	private void SetSlots(int[] newSlots)
	{
		slots = newSlots;
	}

	internal int SlotCount()
	{
		return 32;
	}
}
