/// <summary>
/// Recognises a code in its input by matching it against a fixed table of 64 integer signatures
/// through BaseFormatDetector.MatchSignature with the base class's default tolerance. A nonzero
/// match yields a DetectionResult2 holding this detector and the match value, and zero yields null.
/// The display name comes from the string table.
/// </summary>
internal sealed class SymbolCodeTable : SignatureDetectorBase
{
	private readonly int[] signatures = new int[64]
	{
		2148324, 2148326, 2148551, 2152932, 2154986, 2155748, 2156006, 2156743, 13050055, 13091104,
		13093408, 13095200, 13100064, 13100227, 13100231, 13100232, 13100234, 13100236, 13100237, 13100239,
		13100243, 13100249, 13100258, 13100261, 13100264, 13100266, 13100320, 13100576, 13100746, 13115591,
		13181127, 13181153, 13181156, 13181157, 13181160, 13246663, 13574343, 13617440, 13705415, 13748512,
		13836487, 14229703, 14279913, 14805536, 14950599, 14993696, 15001888, 15002144, 15016135, 15058720,
		15059232, 15066656, 15081671, 15147207, 15189792, 15255524, 15263264, 15278279, 15343815, 15343845,
		15343848, 15386912, 15388960, 15394336
	};

	public override string GetDisplayName()
	{
		return StringTable.GetString(1247039434);
	}

	public override DetectionResult2 FindSymbol(CodeInput input)
	{
		int match = BaseFormatDetector.MatchSignature(input, signatures, SignatureDetectorBase.DefaultTolerance);
		if (match != 0)
		{
			return new DetectionResult2(this, match);
		}
		return null;
	}
}
