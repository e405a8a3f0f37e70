/*
 * Turns the files under a folder into a list of file-backed data sources, including subfolders
 * when recursive is set. The file names are sorted with NameComparer before they are wrapped. Any
 * exception while listing or wrapping is reported through the warning sink and yields an empty
 * list instead of propagating.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Enumerates the files of a folder as data sources.
/// </summary>
internal sealed class DirectoryEnumerator : ResourceEnumeratorBase
{
	private readonly string mPath;
	private readonly bool mRecursive;

	public DirectoryEnumerator(string path, bool recursive)
	{
		mPath = path;
		mRecursive = recursive;
	}

	/// <summary>
	/// Same as the first constructor, except that it passes mode to the base class.
	/// </summary>
	public DirectoryEnumerator(string path, bool recursive, int mode)
		: base(mode)
	{
		mPath = path;
		mRecursive = recursive;
	}

	public string GetPath()
	{
		return mPath;
	}

	public bool IsRecursive()
	{
		return mRecursive;
	}

	public override IEnumerable<IEmbeddedResource> EnumerateItems()
	{
		return ListFiles(mPath, mRecursive, this.GetWarningSink());
	}

	public static IEnumerable<IEmbeddedResource> ListFiles(string path, bool recursive, IWarningSink warningSink)
	{
		try
		{
			// A path without a value yields an empty list without touching the file system.
			if (!StringHelper.HasValue(path))
				return new List<IEmbeddedResource>();

			List<string> files = FileLister.ListFiles(path, recursive);
			files.Sort(NameComparer.Instance);

			List<IEmbeddedResource> resources = new List<IEmbeddedResource>();
			foreach (string file in files)
				resources.Add(new FileDataSource(file));

			return resources;
		}
		catch (Exception e)
		{
			// The warning text fills a string-table format with the path and the exception
			// message.
			string message = string.Format(StringTable.GetString(1247149806), path, e.Message);
			ResourceEnumeratorBase.Warn(warningSink, message);
			return new List<IEmbeddedResource>();
		}
	}
}
