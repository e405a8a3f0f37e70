/*
 * Gathers file paths under a directory into one list, either from that directory alone or
 * depth-first through every subdirectory.
 */
using System.Collections.Generic;
using System.IO;

internal static class FileLister
{
	public static List<string> ListFiles(string path, bool recursive)
	{
		List<string> files = new List<string>();
		if (recursive)
		{
			FileLister.AddFilesRecursive(files, path);
		}
		else
		{
			files.AddRange(Directory.GetFiles(path));
		}
		return files;
	}

	/// <summary>
	/// A directory's own files are added before its subdirectories are visited.
	/// </summary>
	private static void AddFilesRecursive(List<string> files, string directory)
	{
		files.AddRange(Directory.GetFiles(directory));
		foreach (string subdirectory in Directory.GetDirectories(directory))
		{
			FileLister.AddFilesRecursive(files, subdirectory);
		}
	}
}
