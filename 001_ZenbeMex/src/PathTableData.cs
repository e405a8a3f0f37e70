/*
 * Collects the name of each record passed to ReadEntry, in order, and discards the four bytes that
 * follow each name; the names are read back by index.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class PathTableData : RecordReaderBase
{
	private readonly List<string> strings = new List<string>();

	public PathTableData()
	{
	}

	protected override void ReadEntry(string name, BinaryReader reader)
	{
		strings.Add(name);
		reader.ReadBytes(4);
	}

	/// <summary>
	/// Matches the four bytes ReadEntry consumes after each name.
	/// </summary>
	protected override int GetEntrySize()
	{
		return 4;
	}

	internal int Count()
	{
		return strings.Count;
	}

	internal string GetString(int index)
	{
		return strings[index];
	}
}
