/*
 * Keeps a worksheet's bit flags and lazily acquires a range from its protected ranges. Acquire and
 * Release must be called in pairs. Flag tests fall back to the worksheet's pta check when the bits
 * are not held here.
 */
using Aspose.Cells.GridDesktop;

#region FlagHolder

internal sealed class FlagHolder
{
	[Tracked]
	private readonly Worksheet3 worksheet;
	private HandleToken flags;
	private bool acquired;
	private CellRange6 range = CellRange6.bhlv;

	internal FlagHolder(Worksheet3 sheet)
	{
		this.worksheet = sheet;
	}

	internal HandleToken GetFlags()
	{
		return this.flags;
	}

	internal void AddFlags(HandleToken value)
	{
		this.flags |= value;
	}

	internal void RemoveFlags(HandleToken value)
	{
		this.flags &= ~value;
	}

	/// <summary>
	/// The first call fetches the range, and later calls return the cached one until Release.
	/// </summary>
	internal CellRange6 Acquire()
	{
		if (!this.acquired)
		{
			this.acquired = true;
			this.range = this.worksheet.protectedRanges.btlv();
		}
		return this.range;
	}

	internal void Release()
	{
		if (this.acquired)
		{
			this.acquired = false;
			this.worksheet.protectedRanges.btlt();
		}
	}

	internal bool HasFlag(ModeKind4 mode)
	{
		// Every low 20 bit of mode must be set. For example, mode 0x100003 needs flag bits 1 and
		// 2; failing that, bit 0x100000 lets pta decide.
		int num = (int)mode & 0xFFFFF;
		return ((int)this.flags & num) == num || ((mode & (ModeKind4)0x100000) != 0 && this.worksheet.opi().apmm.pta(mode));
	}

	internal bool HasPermission(LayoutFlags permission)
	{
		// -1048576 masks the high 12 bits, and any bit shared with permission grants it.
		if (((int)this.flags & -1048576 & (int)permission) != 0)
		{
			return true;
		}
		if ((permission & (LayoutFlags)1) != 0)
		{
			return this.worksheet.opi().apmm.pta(permission);
		}
		return false;
	}

	public void Touch()
	{
	}
}

#endregion
