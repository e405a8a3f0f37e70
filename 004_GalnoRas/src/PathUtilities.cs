/*
 * Joins path segments left to right with Path.Combine, and creates a missing directory. Any
 * failure during creation becomes a GalnoRasViewerException naming the directory.
 */
using System;
using System.IO;

using GalnoRas.Viewer.Exceptions;

internal static class PathUtilities
{
    public static string CombinePaths(string[] a)
    {
		if (a == null)
		{
			return null;
		}
		// Indexing 0 throws on an empty array; a single-element array returns that element
		// unchanged.
		var path = a[0];
		for (var i = 1; i < a.Length; i++)
		{
			path = Path.Combine(path, a[i]);
		}
		return path;
    }

    public static void EnsureDirectory(string directory)
    {
        Exception ex;

        if (!Directory.Exists(directory))
        {
            try
            {
                Directory.CreateDirectory(directory);
            }
            catch (Exception ex2)
			{
				ex = ex2;
				throw new GalnoRasViewerException(string.Concat("Unable to create following directory:", directory, ". There was an error: ", ex.Message));
			}
        }
    }
}
