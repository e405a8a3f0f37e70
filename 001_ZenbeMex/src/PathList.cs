/*
 * Wraps a list of ParagraphMergeList; GetPaths returns the live list, so changes made by callers
 * persist.
 */
using System.Collections.Generic;

internal sealed class PathList : RecordInfo
{
	private readonly List<ParagraphMergeList> paths;

	internal PathList()
	{
		paths = new List<ParagraphMergeList>();
	}

	internal List<ParagraphMergeList> GetPaths()
	{
		return paths;
	}
}
