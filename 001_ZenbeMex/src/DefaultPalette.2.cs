/// <summary>
/// Preset selector whose base gets a looked-up string, false, null and ArrayHelper3.ejkw.
/// </summary>
internal sealed class DefaultPalette : FilteredSelector
{
	internal DefaultPalette()
		: base(
	   StringTable2.Lookup(-2076439305),
	   false,
	   null,
	   ArrayHelper3.ejkw)
	{
	}

}
