/// <exclude/>
internal class LookupTable
{
	private int ncomp;
	private int nradius;
	private int ndiameter;
	private uint[] table;

	/// <summary>
	/// The table array is kept as passed, and Pixels returns that same array, so changes made
	/// through either are shared.
	/// </summary>
	internal LookupTable(int ncomp, int nradius, int ndiameter, uint[] table)
	{
		this.ncomp = ncomp;
		this.nradius = nradius;
		this.ndiameter = ndiameter;
		this.table = table;
	}

	internal int ColorType()
	{
		return ncomp;
	}

	internal int PixelCount()
	{
		// Width times height; for example, 4 by 3 gives 12.
		return nradius * ndiameter;
	}

	internal int Width()
	{
		return nradius;
	}

	internal int Height()
	{
		return ndiameter;
	}

	internal uint[] Pixels()
	{
		return table;
	}
}
