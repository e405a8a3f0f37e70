/// <summary>
/// A node with an id, two links, four slots, two items and a depth. New links point at cxyx, each
/// item's dlje is set to cxyv, and the depth starts at 0. The id is the hash code; Equals is not
/// overridden, so equality stays by reference. SetChild ignores positions outside 0 to 1 and null
/// children.
/// </summary>
internal sealed class TreeNode6
{
	internal TreeNode6(int id)
	{
		this.id = id;
		// The links are structs, so the two SetOwner calls below set the elements of this array
		// directly.
		this.SetLinks(new TreeLink[2]);
		this.GetLinks()[0].SetOwner(CadModel.cxyx());
		this.GetLinks()[1].SetOwner(CadModel.cxyx());
		this.SetSlots(new RoundedPoint2D[4]);
		this.SetItems(new MeshCorner[2]);
		this.GetItems()[0].dlje = CadModel.cxyv();
		this.GetItems()[1].dlje = CadModel.cxyv();
		this.SetDepth(0);
	}

	internal MeshCorner[] GetItems()
	{
		return this.items;
	}

	private void SetItems(MeshCorner[] value)
	{
		this.items = value;
	}

	internal TreeLink[] GetLinks()
	{
		return this.links;
	}

	private void SetLinks(TreeLink[] value)
	{
		this.links = value;
	}

	internal int GetDepth()
	{
		return this.depth;
	}

	internal void SetDepth(int value)
	{
		this.depth = value;
	}

	internal RoundedPoint2D[] GetSlots()
	{
		return this.slots;
	}

	private void SetSlots(RoundedPoint2D[] value)
	{
		this.slots = value;
	}

	public override int GetHashCode()
	{
		return this.id;
	}

	internal void SetChild(int position, TreeNode6 child)
	{
		if (position >= 2 || position < 0 || child == null)
		{
			return;
		}
		this.GetLinks()[position].SetOwner(child);
	}

	private readonly int id;

	private MeshCorner[] items;

	private TreeLink[] links;

	private int depth;

	private RoundedPoint2D[] slots;
}
