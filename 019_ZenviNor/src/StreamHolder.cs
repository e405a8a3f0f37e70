/*
 * Gives subclasses a stream to write a DocumentFile into. Save runs WriteItem and closes the
 * stream afterward only when this holder opened it from a path.
 */
using System.IO;

internal abstract class StreamHolder
{
	private Stream stream;

	private bool ownsStream;

	protected abstract void WriteItem(DocumentFile file);

	internal StreamHolder(Stream a)
	{
		stream = a;
	}

	protected StreamHolder(string path)
	{
		// CreateNew throws if the file already exists.
		stream = new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite);
		ownsStream = true;
	}

	internal Stream GetStream()
	{
		return stream;
	}

	internal void Save(DocumentFile file)
	{
		try
		{
			WriteItem(file);
		}
		finally
		{
			if (ownsStream && stream != null)
			{
				stream.Close();
			}
		}
	}
}
