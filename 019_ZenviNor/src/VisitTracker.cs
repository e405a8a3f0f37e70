/// <summary>
/// Tracks which entries of a source have been visited and completed, using two boolean arrays that
/// Initialize sizes from the source's GetCount and GetCapacity. Initialize must be called before
/// any other member, or the arrays are null. Index -1 always counts as visited. IsVisitedGroup maps
/// three indices to one slot, so index 7 checks slot 2.
/// </summary>
internal abstract class VisitTracker<CAD_FILE_TYPE> : IPool<CAD_FILE_TYPE> where CAD_FILE_TYPE : ValueSource2
{
	protected CAD_FILE_TYPE source;

	protected bool[] visited;

	protected bool[] completed;

	protected ResourceRegistrar<CAD_FILE_TYPE> registrar;

	public abstract bool Contains(int index);

	public abstract void Clear();

	public abstract void Trim();

	public void Initialize(CAD_FILE_TYPE dwgFile, ResourceRegistrar<CAD_FILE_TYPE> throwExceptionDelegate)
	{
		source = dwgFile;
		visited = new bool[source.GetCount()];
		completed = new bool[source.GetCapacity()];
		registrar = throwExceptionDelegate;
	}

	public CAD_FILE_TYPE GetSource()
	{
		return source;
	}

	protected bool IsVisited(int index)
	{
		if (index == -1)
		{
			return true;
		}
		return visited[index];
	}

	protected bool IsVisitedGroup(int index)
	{
		if (index == -1)
		{
			return true;
		}
		return visited[index / 3];
	}

	protected void MarkVisited(int index)
	{
		visited[index] = true;
	}

	protected bool IsCompleted(int index)
	{
		return completed[index];
	}

	protected void MarkCompleted(int index)
	{
		completed[index] = true;
	}
}
