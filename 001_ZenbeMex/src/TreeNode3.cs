/*
 * Forms a node with parent, container and data links. Cloning copies the fields member by member
 * and then clears the three links, so a clone starts detached from any tree. Depth counts the
 * steps up the parent chain.
 */
using ZenbeMex.XAttr;

internal abstract class TreeNode3
{
	protected TreeNode3()
	{
	}

	internal virtual TreeNode3 Clone()
	{
		return CloneDetached();
	}

	internal virtual TreeNode3 CloneDetached()
	{
		// A memberwise copy would share the links, so they are cleared to keep the clone out of
		// the original's tree.
		TreeNode3 clone = (TreeNode3)MemberwiseClone();
		clone.data = null;
		clone.parent = null;
		clone.container = null;
		return clone;
	}

	internal int Depth()
	{
		// A root returns 0, and a node two parents below the root returns 2.
		int columnsNumber = 0;
		for (TreeNode3 run = Parent3(); run != null; run = run.Parent3())
			columnsNumber++;
		return columnsNumber;
	}

	internal TreeNode3 Parent3()
	{
		return parent;
	}

	internal void Parent4(TreeNode3 d)
	{
		parent = d;
	}

	internal TreeNode3 Container()
	{
		return container;
	}

	internal void Container(TreeNode3 d)
	{
		container = d;
	}

	internal ElementNode4 Data()
	{
		return data;
	}

	internal void Data(ElementNode4 d)
	{
		data = d;
	}

	internal abstract void Accept(HtmlStreamWriter visitor);
	[LinkAttribute]
	private ElementNode4 data;
	[LinkAttribute]
	private TreeNode3 parent;
	private TreeNode3 container;
}
