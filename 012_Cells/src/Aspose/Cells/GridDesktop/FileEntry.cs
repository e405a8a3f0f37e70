/*
 * Holds the names, path, extension, size and buffers of one entry. The four-argument constructor
 * prefixes the path with a pooled string when the extension equals a pooled value and the path
 * starts with a drive letter, a colon and a slash. Release optionally calls tvr(1) on Stream and
 * returns Size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Aspose.Cells.GridDesktop;
using System.IO;

namespace Aspose.Cells.GridDesktop
{
	sealed class FileEntry
	{
		internal string Label;
		internal string Title;
		internal string Name;
		internal string Directory;
		internal string FullPath;
		internal string Extension;
		internal int Size;
		internal int Index = -1;
		internal FileEntry()
		{
			Name = null;
			Directory = null;
			FullPath = null;
			Extension = null;
			// Size starts at -1 here, while the other constructor leaves it at the default 0.
			Size = -1;
		}
		internal FileEntry(string name, string directory, string path, string extension)
		{
			Name = name;
			Directory = directory;
			// Every nested condition must hold. "C:\data" qualifies: it is longer than 3, has ':'
			// second, a slash third and a letter first. "C:" and "1:\x" do not.
			if (extension != null)
			if (extension.Equals(StringPool.Lookup(-187695196)))
			if (path != null)
			if (path.Length > 3)
			if (path[1] == ':')
			if (path[2] == '/' || path[2] == '\\')
			if (path[0] >= 'a' && path[0] <= 'z' || path[0] >= 'A' && path[0] <= 'Z')
			{
				path = StringPool.Lookup(-187804509) + path;
			}
			FullPath = path;
			Extension = extension;
		}
		internal CellFormat Stream;
		internal byte[] Buffer;
		internal bool IsDirty;
		internal int Release(bool release)
		{
			if (release)
			if (Stream != null)
			{
				Stream.tvr(1);
			}
			return Size;
		}
	}
}
