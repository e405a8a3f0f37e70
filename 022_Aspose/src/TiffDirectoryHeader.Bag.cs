internal sealed partial class TiffDirectoryHeader
{
	private uint cyanInkValue;

	private uint magentaInkValue;

	private uint yellowInkValue;

	private uint blackInkValue;

	private uint grayPrimaryValue;

	private uint totalInkBlackTextValue;

	private string nameValue;

	#region Constructors

	internal TiffDirectoryHeader(uint cyanInk, uint magentaInk, uint yellowInk, uint blackInk, uint grayPrimary, uint totalInkBlackText, string name)
	{
		// Each ink value goes through its own setter. The name also goes to xpq, where the string
		// argument selects a different overload from the cyan call.
		xpq(cyanInk);
		xpr(magentaInk);
		xps(yellowInk);
		xpt(blackInk);
		xpu(grayPrimary);
		xpv(totalInkBlackText);
		xpq(name);
	}
	#endregion
}
