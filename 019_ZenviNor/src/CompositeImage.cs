/// <summary>
/// Groups several raster images under one owner: each child has its owner set to this node when it
/// is built. On release, the children are either disposed or detached, depending on the flag given
/// at construction.
/// </summary>
internal sealed class CompositeImage : CadRasterImage2, ISceneNode
{
	private CadRasterImage2[] children;

	private bool disposeChildren;

	private EntityHandler2 layout;

	public CompositeImage(CadRasterImage2[] images, bool needToDispose)
	{
		children = images;
		disposeChildren = needToDispose;
		foreach (CadRasterImage2 child in images)
		{
			child.SetOwner(this);
		}
	}

	public override int GetDpiX()
	{
		// Both DPI getters return 0; the composite reports no pixel size of its own.
		return 0;
	}

	public override int GetDpiY()
	{
		return 0;
	}

	public int GetChildCount()
	{
		return children.Length;
	}

	public CadRasterImage2[] GetChildren()
	{
		// Returns the array itself, so changes to it by the caller affect this composite.
		return children;
	}

	public CadRasterImage2 GetFirstChild()
	{
		if (children.Length != 0)
		{
			return children[0];
		}
		return null;
	}

	public EntityHandler2 GetLayout()
	{
		return layout;
	}

	public void SetLayout(EntityHandler2 value)
	{
		layout = value;
	}

	protected override void ReleaseManagedResources()
	{
		base.ReleaseManagedResources();
		for (int i = 0; i < children.Length; i++)
		{
			CadRasterImage2 child = children[i];
			// Null or already disposed children are skipped; the rest are disposed or have their
			// owner cleared, so no child keeps a reference to the released composite.
			if (child != null && !child.Disposed)
			{
				if (disposeChildren)
				{
					child.Dispose();
				}
				else
				{
					child.SetOwner(null);
				}
			}
		}
	}
}
