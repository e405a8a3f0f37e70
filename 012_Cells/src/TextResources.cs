/*
 * Supplies display strings looked up from StringPool, with one virtual getter per text so a
 * subclass can override any of them. The base class returns NormalizeTitle's input unchanged. The
 * array getters build a new array on every call, so callers may modify the result freely.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal class TextResources
{
	/// <summary>
	/// Does nothing, so the texts returned here do not depend on the culture passed in.
	/// </summary>
	internal void ApplyCulture(System.Globalization.CultureInfo cultureInfo)
	{
	}
	public virtual string GetTitle()
	{
		return StringPool.Lookup(-187720007);
	}
	public virtual string GetSubtitle()
	{
		return StringPool.Lookup(-188082754);
	}
	public virtual string GetDescription()
	{
		return StringPool.Lookup(-188041195);
	}
	public virtual string GetFooter()
	{
		return StringPool.Lookup(-188040990);
	}
	/// <summary>
	/// These attributes hide the method from IntelliSense and property grids, but it stays callable
	/// and overridable.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public virtual string GetHiddenLabel()
	{
		return StringPool.Lookup(-187788023);
	}
	public virtual string NormalizeTitle(string title)
	{
		return title;
	}
	public virtual string GetHeader()
	{
		return StringPool.Lookup(-188040970);
	}
	public virtual string GetCaption()
	{
		return StringPool.Lookup(-188041022);
	}
	public virtual string GetTooltip()
	{
		return StringPool.Lookup(-187768896);
	}
	public virtual string GetHelpText()
	{
		return StringPool.Lookup(-187699550);
	}
	/// <summary>
	/// Returns twelve entries, and callers that index by position depend on this order.
	/// </summary>
	public virtual string[] GetColumnNames()
	{
		return new string[]
		{
			StringPool.Lookup(-188083662), 
			StringPool.Lookup(-188040995), 
			StringPool.Lookup(-188083708), 
			StringPool.Lookup(-188083464), 
			StringPool.Lookup(-188083698), 
			StringPool.Lookup(-188083518), 
			StringPool.Lookup(-188083696), 
			StringPool.Lookup(-188083686), 
			StringPool.Lookup(-188083500), 
			StringPool.Lookup(-188083476), 
			StringPool.Lookup(-188083490), 
			StringPool.Lookup(-188083466)
		};
	}
	/// <summary>
	/// Returns four entries, built fresh on each call.
	/// </summary>
	public virtual string[] GetRowNames()
	{
		return new string[]
		{
			StringPool.Lookup(-188041049), 
			StringPool.Lookup(-188041035), 
			StringPool.Lookup(-188041029), 
			StringPool.Lookup(-188041079)
		};
	}
	public virtual string GetPrefix()
	{
		return StringPool.Lookup(-188041057);
	}
	public virtual string GetSuffix()
	{
		return StringPool.Lookup(-188040349);
	}
	public virtual string GetSeparator()
	{
		return StringPool.Lookup(-188040336);
	}
	public virtual string GetStatusText()
	{
		return StringPool.Lookup(-188040377);
	}
	public virtual string GetErrorText()
	{
		return StringPool.Lookup(-188040376);
	}
	public virtual string GetWarningText()
	{
		return StringPool.Lookup(-188040356);
	}
	public virtual string GetInfoText()
	{
		return StringPool.Lookup(-188040414);
	}
	public virtual string GetEmptyText()
	{
		return StringPool.Lookup(-187870225);
	}
	/// <summary>
	/// Bit2 and Bit7 map to the same pooled text. Any value not listed falls back to the text the
	/// base GetTitle returns, even when GetTitle is overridden.
	/// </summary>
	public virtual string GetSizeLabel(BranchFlag flag)
	{
		switch (flag)
		{
			case BranchFlag.Bit1:
				return StringPool.Lookup(-187813078);
			case BranchFlag.Bit2:
				return StringPool.Lookup(-187813060);
			case BranchFlag.Bit3:
				return StringPool.Lookup(-187813120);
			case BranchFlag.Bit4:
				return StringPool.Lookup(-187813098);
			case BranchFlag.Bit5:
				return StringPool.Lookup(-187813096);
			case BranchFlag.Bit6:
				return StringPool.Lookup(-187791724);
			case BranchFlag.Bit7:
				return StringPool.Lookup(-187813060);
			case BranchFlag.Bit8:
				return StringPool.Lookup(-188060684);
			case BranchFlag.Bit9:
				return StringPool.Lookup(-188060677);
			case BranchFlag.Bit10:
				return StringPool.Lookup(-187812954);
			case BranchFlag.Bit11:
				return StringPool.Lookup(-187812952);
			default:
				return StringPool.Lookup(-187720007);
		}
	}

} // class TextResources
