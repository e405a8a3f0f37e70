/// <summary>
/// A path holder that reports itself neither readable nor writable and discards any source or
/// destination path it is given.
/// </summary>
internal sealed class DefaultStubHandler : IPathHolder
{
	public bool IsReadable()
	{
		return false;
	}

	public bool IsWritable()
	{
		return false;
	}

	public void SetSourcePath(string path)
	{
	}

	public void SetDestinationPath(string path)
	{
	}
}
