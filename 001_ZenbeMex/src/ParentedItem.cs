using ZenbeMex.XAttr;

/// <summary>
/// An item that holds its index and a link to its parent.
/// </summary>
internal sealed class ParentedItem : IDeepCopyable
{
	/// <summary>
	/// The parent of the current item.
	/// </summary>
	[Link]
	private IDeepCopyable mParent;

	/// <summary>
	/// The index of the current item.
	/// </summary>
	private readonly int mIndex;

	/// <summary>
	/// Initializes a new instance of the ParentedItem type.
	/// </summary>
	/// <param name="index">The index of the item.</param>
	public ParentedItem(int index)
	{
		// The index is fixed at construction, while the parent can be set later.
		mIndex = index;
	}

	public void Accept(NodeVisitor2 visitor)
	{
		visitor.VisitParentedItem(this);
	}

	public int GetIndex()
	{
		return mIndex;
	}

	/// <summary>
	/// The parent is stored as a link and is reassigned as needed, for example when the item is
	/// moved or copied.
	/// </summary>
	public IDeepCopyable Parent
	{
		get
		{
			return mParent;
		}
		set
		{
			mParent = value;
		}
	}
}
