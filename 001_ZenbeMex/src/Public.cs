/// <summary>
/// Defines two subclasses whose constructors only forward fixed arguments, 256 or a looked-up
/// string, to their bases.
/// </summary>
internal sealed class BlockReader : CountedItem
{
	public BlockReader(RandomSource3 random)
		: base(random, 256)
	{
	}
}
internal sealed class NamedElement2 : TitledBase
{
	internal NamedElement2()
		: base(StringTable2.Lookup(-2076439624))
	{
	}
}
