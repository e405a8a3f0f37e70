/// <summary>
/// Holds an index and an image descriptor.
/// </summary>
internal sealed class IndexHandleState : FontTableBase
{
	#region fields
	/// <summary>
	/// Plain holder for an index and an image descriptor; neither value is checked and no default
	/// is set.
	/// </summary>
	private int index;

	private ImageDescriptor handle;
	#endregion

	#region properties

	/// <summary>
	/// Gets the index.
	/// </summary>
	/// <returns>The index.</returns>
	public int GetIndex()
	{
		return this.index;
	}

	/// <summary>
	/// Sets the index.
	/// </summary>
	/// <param name="value">The index.</param>
	public void SetIndex(int value)
	{
		this.index = value;
	}

	/// <summary>
	/// Gets the image descriptor.
	/// </summary>
	/// <returns>The image descriptor.</returns>
	public ImageDescriptor GetHandle()
	{
		return this.handle;
	}

	/// <summary>
	/// Sets the image descriptor.
	/// </summary>
	/// <param name="value">The image descriptor.</param>
	public void SetHandle(ImageDescriptor value)
	{
		this.handle = value;
	}
	#endregion
}
