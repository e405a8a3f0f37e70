/// <summary>
/// Reads and discards one XDictionary bit; writes one false bit.
/// </summary>
internal class FlagObject : MLineStyleObjectHandler
{
	protected override void ReadXDictionaryFlag()
	{
		ReadBit();
	}

	protected override void WriteTail()
	{
		reader.WriteFlag(false);
	}
}
