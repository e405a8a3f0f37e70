/*
 * Performs a reversible operation: executing moves the index file from the source path to the
 * target path, and rolling back moves it from the target back to the source. Both steps do nothing
 * when the index settings report an in-memory index.
 */
using System.IO;

/// <exclude />
internal sealed class IndexFileSwap : OperationBase
{
	private readonly SearchIndex4 _index;
	private readonly string _sourcePath;
	private readonly string _targetPath;

	public IndexFileSwap(SearchIndex4 index, string sourcePath, string targetPath)
	{
		_index = index;
		_sourcePath = sourcePath;
		_targetPath = targetPath;
	}

	protected override void DoExecute()
	{
		if (!_index.GetSettings().InMemoryIndex)
		{
			File.Move(_sourcePath, _targetPath);
		}
	}

	protected override void DoRollback()
	{
		if (!_index.GetSettings().InMemoryIndex)
		{
			File.Move(_targetPath, _sourcePath);
		}
	}
}
