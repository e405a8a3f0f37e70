/// <summary>
/// Pairs a bit-set reader with a byte transform and returns that transform on request. It takes its
/// default items from the shared default set and builds its code map from the base codes merged
/// with a fixed code list. Resolving an override yields either null or an exception.
/// </summary>
internal sealed class FallbackFormatProvider : FormatProviderBase
{
	protected readonly IByteTransform formatProvider;
	public FallbackFormatProvider(IBitSetReader reader, IByteTransform formatProvider) : base(reader)
	{
		this.formatProvider = formatProvider;
	}
	private static readonly int[] codeOrder = new int[]{ 52396, 49208, 49207, 49206, 49205, 52397, 171, 170, 179, 178, 145, 144 };
	protected IShapeWriter ThrowUnsupported()
	{
		throw new CodecException2(80);
	}
	protected override EffectFormat[] GetDefaultItems()
	{
		return EffectFormat.Default.CloneArray();
	}
	protected override int[] BuildCodeMap()
	{
		return ArrayHelper.Merge(GetBaseCodes(), codeOrder);
	}
	public override IResultProvider ResolveOverride()
	{
		// Modes 13, 14 and 24 give null. Mode 15 and every other mode end in the same exception
		// code, because ThrowUnsupported always throws.
		switch (SecurityManager.GetCurrent().GetMode())
		{
			case 13:
			case 14:
			case 24:
			{
				return null;
			}
			case 15:
			{
				return ThrowUnsupported();
			}
			default:
			{
				throw new CodecException2(80);
			}
		}
	}
	public override IByteTransform GetFormatProvider()
	{
		return this.formatProvider;
	}
}
