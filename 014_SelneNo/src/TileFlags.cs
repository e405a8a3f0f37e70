/// <summary>
/// Plain record of per-tile flags, two byte fields and two 8×8 grids whose arrays are created once
/// and never replaced.
/// </summary>
internal sealed class TileFlags
{
	public bool isDirty;

	public byte depth;

	public byte level;

	public bool isLocked;

	public bool isHidden;

	public bool isReadOnly;

	public bool isCompressed;

	public bool isSigned;

	public readonly byte[,] cells = new byte[8, 8];

	public readonly bool[,] visited = new bool[8, 8];

	public TileFlags()
	{
	}
}
