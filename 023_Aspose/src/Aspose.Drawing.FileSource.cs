/*
 * Opens a stored file path as a read stream for font data. Each OpenStream call opens the path as
 * it stands at that moment, and Clone copies only the path.
 */
using System.IO;

internal sealed class FileSource : FontSource
	{
		private string filePath;

		public FileSource(string filePath)
		{
			this.filePath = filePath;
		}

		public string GetFilePath()
		{
			return this.filePath;
		}

		public void SetFilePath(string filePath)
		{
			// Only later OpenStream calls see the new path; streams already opened keep reading
			// the old file.
			this.filePath = filePath;
		}

		public override Stream OpenStream()
		{
			return File.OpenRead(this.filePath);
		}

		public override object Clone()
		{
			return new FileSource(this.filePath);
		}
	}
