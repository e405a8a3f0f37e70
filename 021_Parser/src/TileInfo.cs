/*
 * Holds a mutable level number and a strict flag, each read and written only through its own get
 * and set pair.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal sealed class TileInfo
{
	private int level;

	private bool strict;

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	public bool GetStrict()
	{
		return strict;
	}

	public void SetStrict(bool value)
	{
		strict = value;
	}
}
