/*
 * Creates the output file for each embedded part and stores its open stream on the part. CloseFile
 * hands the closing back to the part.
 */
using System;
using System.IO;

internal sealed class FileWriterSink : ColorProfile
{
	[Tracked]
	private Host host;

	private string basePath;

	internal FileWriterSink(string basePath, Host host)
	{
		this.basePath = basePath;
		this.host = host;
	}

	public void CreateOutputFile(EmbeddedPart part)
	{
		string text = null;
		// A drive-rooted part path is used as is only when a host with a non-null awvy.byui() is
		// present. Any other path is appended to basePath and must land under the folder that
		// holds basePath.
		if (host != null && host.awvy.byui() != null && UriPathHelper.HasDriveRoot(part.bdkk))
		{
			text = part.bdkk;
		}
		else
		{
			text = basePath + part.bdkk;
			if (!IsInsideFolder(text, BaseFolder(basePath)))
			{
				throw new IOException();
			}
		}
		Directory.CreateDirectory(DateTimeValidator.btsr(Path.GetDirectoryName(text)));
		part.bdkm = File.Create(text);
	}

	public void CloseFile(EmbeddedPart part)
	{
		part.bdkq();
	}

	private static string BaseFolder(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return Directory.GetCurrentDirectory();
		}
		string full = Path.GetFullPath(path);
		// For C:\out\report this gives C:\out; a bare root has no parent, so the root itself is
		// used.
		return Path.GetDirectoryName(full) ?? Path.GetPathRoot(full);
	}

	private static bool IsInsideFolder(string path, string folder)
	{
		string full = Path.GetFullPath(path);
		// The trailing separator keeps a sibling such as C:\out2 from matching the folder C:\out.
		string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
	}
}
