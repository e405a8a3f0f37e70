using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Elements
{
    /// <summary>
    /// Three uint indices of one triangle, reachable by name or by position 0 to 2.
    /// </summary>
    [ComVisible(false)]
public struct U3dPoly
{
	public uint A;
	public uint B;
	public uint C;

	/// <summary>
	/// Constructor
	/// </summary>
	public U3dPoly(uint a, uint b, uint c)
	{
		this.A = a;
		this.B = b;
		this.C = c;
	}

	/// <summary>
	/// Indexer property to get collection member
	/// </summary>
	public uint this[int index]
	{
		get
		{
			return IndexerGet(index);
		}
		set
		{
			IndexerSet(index, value);
		}
	}

	/// <summary>
	/// Indexer method to get collection member
	/// </summary>
	public uint IndexerGet(int index)
	{
		// An index outside 0 to 2 reads as 0 instead of throwing.
		uint retVal = 0;

		switch (index)
		{
			case 0:
				retVal = A;
				break;
			case 1:
				retVal = B;
				break;
			case 2:
				retVal = C;
				break;
		}
		return retVal;
	}
	/// <summary>
	/// Indexer method to set collection member
	/// </summary>
	public void IndexerSet(int index, uint value)
	{
		// An index outside 0 to 2 is silently ignored, so A, B and C stay unchanged.
		switch (index)
		{
			case 0:
				A = value;
				break;
			case 1:
				B = value;
				break;
			case 2:
				C = value;
				break;
		}
	}
	
	public override string ToString()
	{
		return String.Format("{0} {1} {2}", A, B, C);
	}
}
}
