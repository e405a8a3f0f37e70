/// <summary>
/// Fixed FilteredSelector setup: a looked-up name, true, null, and three ArrayHelper3 flag checkers
/// combined through ejlc.
/// </summary>
internal sealed class ProtocolDefaults : FilteredSelector
{
    internal ProtocolDefaults()
        : base(StringTable2.Lookup(-2076429361), true, null, ArrayHelper3.ejlc(new IFlagChecker[]
        {
            ArrayHelper3.ejkw,
            ArrayHelper3.ejkx,
            ArrayHelper3.ejky
        }))
	{
	}
}
