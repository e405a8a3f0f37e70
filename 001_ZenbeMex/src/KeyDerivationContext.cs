/// <summary>
/// Turns an input byte array into a PackedResource using a match rule, a block combiner and a byte
/// buffer. Derive writes the first label and the input into the buffer and reads the result, then
/// repeats this with the second label. It combines both results with the input into a BigNumber and
/// packs that together with the input, the rule's two values and the first result.
/// </summary>
internal sealed class KeyDerivationContext : IBinaryDecoder
{
	private static readonly byte[] secondLabel = TextConverter.StringToBytes(StringTable2.Lookup(-2076297806));

	private static readonly byte[] firstLabel = TextConverter.StringToBytes(StringTable2.Lookup(-2076393972));

	protected readonly MatchRule keyParams;

	protected readonly IBlockCombiner combiner;

	protected readonly IByteBuffer hmac;

	public KeyDerivationContext(MatchRule rule, IBlockCombiner blockCombiner, IByteBuffer buffer)
	{
		keyParams = rule;
		combiner = blockCombiner;
		hmac = buffer;
	}

	/// <summary>
	/// Reads buffer entry 2 and queues the seed into it before any Derive call. It then asks the
	/// reader for a combiner built from the rule's primary and secondary values.
	/// </summary>
	public static KeyDerivationContext Create(IBitSetReader reader, MatchRule rule, byte[] seed)
	{
		IByteBuffer buffer = reader.ReadEntry(2);
		buffer.Enqueue(seed, 0, seed.Length);
		ImageInfo info = new ImageInfo();
		info.SetValues(new BigNumber[2] { rule.GetPrimaryValue(), rule.GetSecondaryValue() });
		return new KeyDerivationContext(rule, reader.ReadTokenIndex(info), buffer);
	}

	public PackedResource Derive(byte[] input)
	{
		hmac.Write(firstLabel, 0, firstLabel.Length);
		hmac.Write(input, 0, input.Length);
		byte[] array = hmac.ReadAll();
		hmac.Write(secondLabel, 0, secondLabel.Length);
		hmac.Write(input, 0, input.Length);
		byte[] array2 = hmac.ReadAll();
		BigNumber msk = combiner.CombineBlocks(array, input, array2);
		ImageInfo info = new ImageInfo();
		info.SetValues(new BigNumber[2] { keyParams.GetPrimaryValue(), keyParams.GetSecondaryValue() });
		return new PackedResource(input, info, msk, array);
	}
}
