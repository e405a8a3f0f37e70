/// <summary>
/// Names one side of a TreeNode6: an owner and an index of 0 or 1 that select one of its two links,
/// slots and items. The other side is reached with 1 - index. Near slots are index and 1 - index,
/// and far slots are 2 + index and 3 - index. Because this is a struct, Toggle and GetPrevSibling
/// change only the copy they are called on. Any index outside 0 and 1 makes the array lookups
/// throw.
/// </summary>
internal struct TreeLink
{
	internal TreeNode6 GetOwner()
	{
		return this.owner;
	}

	internal void SetOwner(TreeNode6 value)
	{
		this.owner = value;
	}

	internal int GetIndex()
	{
		return this.index;
	}

	internal void SetIndex(int value)
	{
		this.index = value;
	}

	internal static bool IsFirstLinkEmpty(TreeNode6 node)
	{
		return node.GetLinks()[0].GetOwner() == null;
	}

	internal static void ClearLinks(TreeNode6 node)
	{
		// Calling SetOwner on an array element changes the stored struct in place, not a copy.
		node.GetLinks()[0].SetOwner(null);
		node.GetLinks()[1].SetOwner(null);
	}

	internal void CopyLinkTo(ref TreeLink other)
	{
		other.SetOwner(this.GetOwner());
		// Example: a link at index 0 copies its owner and sets other to index 1.
		other.SetIndex(1 - this.GetIndex());
	}

	internal void Toggle()
	{
		this.SetIndex(1 - this.GetIndex());
	}

	internal void GetPeer(out TreeLink peer)
	{
		peer = this.GetOwner().GetLinks()[this.GetIndex()];
	}

	internal void GetPrevSibling()
	{
		// Replaces this copy with the link stored on the opposite side of the same owner.
		this = this.GetOwner().GetLinks()[1 - this.GetIndex()];
	}

	internal RoundedPoint2D GetChild()
	{
		return this.GetOwner().GetSlots()[this.GetIndex()];
	}

	internal RoundedPoint2D GetPrevChild()
	{
		return this.GetOwner().GetSlots()[1 - this.GetIndex()];
	}

	internal void SetChild(RoundedPoint2D value)
	{
		this.GetOwner().GetSlots()[this.GetIndex()] = value;
	}

	internal void SetPrevChild(RoundedPoint2D value)
	{
		this.GetOwner().GetSlots()[1 - this.GetIndex()] = value;
	}

	/// <summary>
	/// Index 0 reads slot 2 here and slot 3 in GetFarChild; index 1 reads slot 3 and slot 2.
	/// </summary>
	internal RoundedPoint2D GetNextChild()
	{
		return this.GetOwner().GetSlots()[2 + this.GetIndex()];
	}

	internal RoundedPoint2D GetFarChild()
	{
		return this.GetOwner().GetSlots()[3 - this.GetIndex()];
	}

	internal void SetNextChild(RoundedPoint2D value)
	{
		this.GetOwner().GetSlots()[2 + this.GetIndex()] = value;
	}

	internal void SetFarChild(RoundedPoint2D value)
	{
		this.GetOwner().GetSlots()[3 - this.GetIndex()] = value;
	}

	internal int GetNodeDepth()
	{
		return this.GetOwner().GetDepth();
	}

	internal void Swap(ref TreeLink other)
	{
		// Each link is stored into the other's owner entry at its own index; the stored values are
		// copies.
		this.GetOwner().GetLinks()[this.GetIndex()] = other;
		other.GetOwner().GetLinks()[other.GetIndex()] = this;
	}

	internal void ResetLink()
	{
		// Resetting writes through the owner's array, so the stored link changes, not this copy.
		this.GetOwner().GetLinks()[this.GetIndex()].SetOwner(CadModel.cxyx());
	}

	internal void GetItem(out MeshCorner item)
	{
		item = this.GetOwner().GetItems()[this.GetIndex()];
	}

	internal void ResetItem()
	{
		this.GetOwner().GetItems()[this.GetIndex()].dlje = CadModel.cxyv();
	}

	private TreeNode6 owner;

	private int index;
}
