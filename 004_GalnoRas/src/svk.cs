/*
 * Holds a lookup table from integer codes to descriptive texts for a camera button setting, whose
 * texts also name the camera models each meaning applies to, and a watermark search criterion that
 * matches every candidate.
 */
using System.Diagnostics;
using System.Collections.Generic;


/// <summary>
/// Codes run from 0 to 7; several texts list different meanings for different models under the same
/// code.
/// </summary>
internal sealed class CanonButtonFunctionTable : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> functions = new Dictionary<int, string>()
	{
		{ 0, "Normal (disabled) (40D, 50D, 60D, 250D, 450D, 550D, 600D, 5DmkII, 1100D, 1DmkIII and 1DmkIV) LCD monitor On/Off (1000D) Quick control screen (500D)" },
		{ 1, "Image quality (40D, 50D, 60D, 450D, 550D, 600D, 1000D, 500D, 5DmkII) White balance (250D) Flash exposure compensation (450D, 550D, 600D, 1100D, 1000D, 500D) Image size (250D)" },
		{ 2, "Picture style (40D, 50D, 60D and 5DmkII)" },
		{ 3, "Menu display (40D, 50D, 1000D, 5DmkII) LCD monitor On/Off (1100D, 500D, 450D, 550D and 600D) White balance(60D) ISO speed (250D)"},
		{ 4, "Image playback(40D, 50D and 5DmkII) Flash exposure compensation (60D) Menu display (450D, 550D, 1100D, 500D and 600D) Picture style (250D) Disabled (1000D)" },
		{ 5, "Quick control screen (40D, 50D and 5DmkII) Viewfinder leveling gauge (60D) ISO speed (450D, 550D and 600D) Depth-of-field preview (1100D) Disabled (500D) Record func. + media/folder(250D)" },
		{ 6, "Record movie (Live View)(40D, 50D and 5DmkII) Menu display(250D)" },
		{ 7, "Image playback" }
	
};
}
/// <summary>
/// Matches returns true for every candidate, so a search with this criterion alone accepts every
/// possible watermark.
/// </summary>
internal sealed class AllWatermarksCriteria : GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria
{
	override internal bool Matches(GalnoRas.Watermark.Search.PossibleWatermark candidate)
		=> true;
	/// <summary>
	/// Calls the visitor's Visit overload for this type.
	/// </summary>
	internal override void Accept(ISearchCriteriaVisitor visitor) => visitor.Visit(this);
}
