/// <summary>
/// A TLS client that authenticates with a pre-shared key identity. It offers the suites from bjfu()
/// combined with seven fixed suite codes through ArrayHelper.awyf, returns the stored identity from
/// cebt, and throws CodecException2 with code 80 on every cebu call.
/// </summary>
internal sealed class PskTlsClient : xkh
{
	protected readonly IBlockSink pskIdentity;

	public PskTlsClient(IBitSetReader crypto, byte[] identity, byte[] psk)
		: this(crypto, new bne(identity, psk))
	{
	}

	public PskTlsClient(IBitSetReader crypto, IBlockSink pskIdentity)
		: base(crypto)
	{
		this.pskIdentity = pskIdentity;
	}

	private static readonly int[] CipherSuites = new int[7] { 52396, 49207, 49205, 52397, 170, 178, 144 };

	protected override EffectFormat[] aazg()
	{
		return EffectFormat.epkh.eplg();
	}

	protected override int[] aazh()
	{
		return ArrayHelper.awyf(bjfu(), CipherSuites);
	}

	public override IBlockSink cebt()
	{
		return pskIdentity;
	}

	public override IBinder cebu()
	{
		throw new CodecException2((short)80);
	}
}
