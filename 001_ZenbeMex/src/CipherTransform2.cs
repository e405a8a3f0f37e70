/// <summary>
/// Transforms byte ranges in the direction set by forEncryption, using a padded block transform
/// over a BlockEngine keyed by a primary and a secondary key; the shorter constructor uses the
/// primary key for both. The constructor also builds a Binding describing the key pair. It wraps
/// the secondary key directly when it matches either color mode and otherwise nests it under
/// StyleKey009. The encoder is initialized once, so each TransformBlock and Wrap call uses the same
/// direction.
/// </summary>
internal sealed class CipherTransform2 : BaseTransform, ITransform
{
	private readonly Binding keyInfo;

	private readonly IStreamEncoder2 encoder;

	public CipherTransform2(bool forEncryption, ICipherParameters2 parameters, ItemKey2 primaryKey)
		: this(forEncryption, parameters, primaryKey, primaryKey)
	{
	}

	public CipherTransform2(bool forEncryption, ICipherParameters2 parameters, ItemKey2 primaryKey, ItemKey2 secondaryKey)
	{
		Binding baseBinding = new Binding(primaryKey, DefaultOptions2.euhi);
		if (secondaryKey.bqoy(ColorModes.zyu) || secondaryKey.bqoy(ColorModes.zyv))
		{
			keyInfo = new Binding(StyleKeys.StyleKey008, new Combiner(baseBinding, new Binding(secondaryKey), Combiner.expe));
		}
		else
		{
			keyInfo = new Binding(StyleKeys.StyleKey008, new Combiner(baseBinding, new Binding(StyleKeys.StyleKey009, new Binding(secondaryKey, DefaultOptions2.euhi)), Combiner.expe));
		}
		encoder = new PaddedBlockTransform(new BlockEngine(), ByteUtils.aruc(primaryKey), ByteUtils.aruc(secondaryKey), null);
		encoder.Initialize(forEncryption, parameters);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public object KeyInfo()
	{
		return keyInfo;
	}

	public IChecksum TransformBlock(byte[] buffer, int offset, int count)
	{
		return new BinaryBlob(encoder.ComputeShare(buffer, offset, count));
	}

	public IChecksum Wrap(byte[] data)
	{
		return new BinaryBlob(encoder.ComputeShare(data, 0, data.Length));
	}
}
