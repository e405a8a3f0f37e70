/*
 * Serves a byte array held in memory as a stream source, with a label that can be set and a
 * compressed flag that can only be set at construction. A null array counts as no data and a
 * length of 0.
 */
using System.IO;

internal sealed class MemoryBlock : StreamSource3
{
	private bool compressed;

	private readonly byte[] data;

	private string label;

	public MemoryBlock(byte[] data)
	{
		this.data = data;
	}

	public MemoryBlock(byte[] data, bool compressed)
	{
		this.data = data;
		SetCompressed(compressed);
	}

	public byte[] GetData()
	{
		return data;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public override Stream GetStream()
	{
		// Each call returns a new stream at position 0 over the same array. With a null array the
		// MemoryStream constructor throws ArgumentNullException, so check HasData first.
		return new MemoryStream(GetData());
	}

	public override int GetLength()
	{
		if (HasData())
		{
			return GetData().Length;
		}
		return 0;
	}

	public override bool HasData()
	{
		return GetData() != null;
	}

	internal bool IsCompressed()
	{
		return compressed;
	}

	private void SetCompressed(bool value)
	{
		compressed = value;
	}
}
