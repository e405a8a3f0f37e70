/*
 * Produces two objects from a byte block and an IResourceHost. CreateStream gets a BlockCipher3
 * from CryptoFactory using the host's extensions, keys it with the bytes stored at construction,
 * and wraps it in a StreamAdapter. CreateLoader builds an Algorithm from the host, which must be a
 * SerializableBase or the cast throws.
 */
using System.Runtime.CompilerServices;

internal sealed class BinaryResourceProvider : ResourceProviderBase
{
	protected readonly IResourceHost resourceHost;

	private readonly byte[] data;

	public BinaryResourceProvider(byte[] data, IResourceHost host)
	{
		this.data = ByteUtil.mhb(data);
		this.resourceHost = host;
	}

	[SpecialName]
	public object CreateLoader()
	{
		return new Algorithm(LookupKeys.LookupKey01, (SerializableBase)this.resourceHost);
	}

	public Transport CreateStream()
	{
		BlockCipher3 cipher = CryptoFactory.byfe(this.resourceHost.GetExtensions().cbad());
		cipher.kiu(new KeyBytes(this.data));
		return new StreamAdapter(cipher);
	}
}
