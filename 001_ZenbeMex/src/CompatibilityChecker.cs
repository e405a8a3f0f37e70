/// <summary>
/// Import handler that reads the current token name and then does one of three things: applies a
/// converted value to the state, reports a formatting-loss warning for a set of known names, or
/// declines.
/// </summary>
internal sealed class CompatibilityChecker : ImportHandlerBase<CompatState>
{
	public CompatibilityChecker()
	{
	}

	protected override CompatState CreateState()
	{
		return new CompatState();
	}

	protected override bool CheckOption(ImportContext cp, CompatState tabsGroup, string childTagName)
	{
		TokenReader3 reader = cp.czja();
		string name = reader.aavj();
		// A missing name means the option is not handled, so false is returned.
		if (name == null)
		{
			return false;
		}
		if (name == jqq.cgza(1247747447))
		{
			// The token's aavm() value is converted by DateFormatter2.dwnx before it is stored on
			// the state.
			tabsGroup.cjpi(DateFormatter2.dwnx(reader.aavm()));
			return true;
		}
		if (name == jqq.cgza(1247747359)
			|| name == jqq.cgza(1247747343)
			|| name == jqq.cgza(1247747419)
			|| name == jqq.cgza(1247747399)
			|| name == jqq.cgza(1247747368)
			|| name == jqq.cgza(1247609611)
			|| name == jqq.cgza(1247080929)
			|| name == jqq.cgza(1247210752)
			|| name == jqq.cgza(1247747327))
		{
			// These names are accepted without being applied; the MajorFormattingLoss warning
			// records the loss under the child tag name.
			cp.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, childTagName);
			return true;
		}
		return false;
	}
}
