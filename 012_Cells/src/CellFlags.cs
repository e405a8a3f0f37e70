/// <summary>
/// Packs a cell's line style (bits 0–3), diagonal flag (bit 4), hidden flag (bit 5), locked flag
/// (bit 6), border weight index (bits 8–10) and diagonal weight index (bits 11–13) into one int.
/// </summary>
internal sealed class CellFlags
{
	/// <summary>
	/// 1856 is 1792 | 64: the locked flag is on and the border weight field holds index 7.
	/// </summary>
	private int flags = 1856;
	public CellFlags()
	{
	}
	public LineStyleKind GetLineStyle()
	{
		return (LineStyleKind)(byte)(this.flags & 15);
	}
	public void SetLineStyle(LineStyleKind style)
	{
		// -16 clears bits 0–3 before the new style is ORed in.
		this.flags &= -16;
		this.flags |= (byte)style;
	}
	public bool IsHidden()
	{
		return (this.flags & 32) != 0;
	}
	public void SetHidden(bool input)
	{
		if (input)
		{
			this.flags |= 32;
			return;
		}
		this.flags &= -33;
	}
	public bool IsLocked()
	{
		return (this.flags & 64) != 0;
	}
	public void SetLocked(bool input)
	{
		if (input)
		{
			this.flags |= 64;
			return;
		}
		this.flags &= -65;
	}
	public Defaults GetBorderWeight()
	{
		return Defaults.FromIndex(this.flags >> 8 & 7);
	}
	public void SetBorderWeight(Defaults weight)
	{
		// A null weight fills the three-bit field with 7 instead of clearing it.
		if (weight == null)
		{
			this.flags |= 1792;
			return;
		}
		this.flags &= -1793;
		this.flags |= weight.GetIndex() << 8;
	}
	/// <summary>
	/// Turning the diagonal off clears only bit 4 and keeps the stored diagonal weight; a null
	/// border stores index 7 in bits 11–13.
	/// </summary>
	public void SetDiagonal(bool input, Defaults border)
	{
		if (input)
		{
			this.flags |= 16;
			if (border == null)
			{
				this.flags |= 14336;
				return;
			}
			this.flags &= -14337;
			this.flags |= border.GetIndex() << 11;
			return;
		}
		this.flags &= -17;
	}
	public bool HasDiagonal()
	{
		return (this.flags & 16) != 0;
	}
	public Defaults GetDiagonalWeight()
	{
		return Defaults.FromIndex(this.flags >> 11 & 7);
	}
}
