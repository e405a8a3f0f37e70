/*
 * Holds a marker's symbol name and size. Clone makes a shallow copy, and GetMarkerSymbol converts
 * the stored name to a MarkerSymbol through EnumFormatter.egss.
 */
using ZenbeMex.Drawing.Charts;

internal sealed class MarkerSettings
{
	private string symbolName;

	private int markerSize;

	public MarkerSettings()
	{
	}

	internal MarkerSettings Clone()
	{
		return (MarkerSettings)MemberwiseClone();
	}

	internal string GetSymbolName()
	{
		return symbolName;
	}

	internal void SetSymbolName(string value)
	{
		symbolName = value;
	}

	internal int GetMarkerSize()
	{
		return markerSize;
	}

	internal void SetMarkerSize(int value)
	{
		markerSize = value;
	}

	internal MarkerSymbol GetMarkerSymbol()
	{
		return EnumFormatter.egss(GetSymbolName());
	}
}
