/*
 * Walks the groups of a scene tree depth-first with an explicit stack instead of recursion.
 * Entries are yielded lazily, only as the caller enumerates.
 */
using System.Collections.Generic;

internal static class TreeWalker2
{
	/// <summary>
	/// Flattens all nested groups and enumerates their entries.
	/// </summary>
	/// <param name="dataBlock">The root node.</param>
	/// <returns>The entries of all nested groups.</returns>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
	public static IEnumerable<SceneNode> EnumerateNodes(PaperSettings dataBlock)
	{
		Stack<ShapeGroup2> ifdDirectories = new Stack<ShapeGroup2>();
		// Only the root's ShapeGroup2 children are pushed. The root's other children and these
		// top-level groups themselves are never yielded.
		for (int index = 0; index < dataBlock.ChildCount(); index++)
		{
			ShapeGroup2 ifdDirectory = dataBlock[index] as ShapeGroup2;
			if (ifdDirectory != null)
			{
				ifdDirectories.Push(ifdDirectory);
			}
		}

		while (ifdDirectories.Count > 0)
		{
			ShapeGroup2 currentDirectory = ifdDirectories.Pop();
			for (int index = 0; index < currentDirectory.ChildCount(); index++)
			{
				SceneNode entry = currentDirectory[index];
				ShapeGroup2 ifdDirectory = entry as ShapeGroup2;
				if (ifdDirectory != null)
				{
					// A nested group is pushed and also yielded as an entry, so its own entries
					// follow later. Because a stack is used, the last pushed group is expanded
					// first.
					ifdDirectories.Push(ifdDirectory);
				}

				yield return entry;
			}
		}
	}
}
