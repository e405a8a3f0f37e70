/*
 * Pairs a key with a serial number, accepting only a key whose flag marks it as private.
 */
using System;

internal sealed class PrivateKeyHolder
{
	// Fields
	private readonly long serialNumber;
	private readonly FlagHolder privateKey;

	public PrivateKeyHolder(FlagHolder privateKey, long serialNumber)
	{
		// Fails fast with ArgumentException when the flag is false.
		if (!privateKey.GetFlag())
		{
			throw new ArgumentException("Expected a private key", "privateKey");
		}
		this.privateKey = privateKey;
		this.serialNumber = serialNumber;
	}

	public long GetSerialNumber()
	{
		return this.serialNumber;
	}

	public FlagHolder GetPrivateKey()
	{
		return this.privateKey;
	}
}
