/*
 * Decrypts byte arrays for one encryption source using a key checked at construction. The
 * constructor rejects null arguments, a source for which cuwl() is true, a key for which crxt() is
 * false, and any key that is not also a CipherAlgorithm. Decrypt relies on that last check for its
 * cast. DecryptWith then runs axv.agnv over the whole array with the input's character-class code
 * and the value of settings.acbz(), and settings.acca wraps the resulting bytes as a ByteCursor.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class ProtectedDocumentHandler : SignatureExchange, CipherSuiteResult
{
	protected readonly CipherSettings settings;
	protected readonly EncryptionSource source;
	protected readonly AsymmetricKey cipher;
	public ProtectedDocumentHandler(CipherSettings settings, EncryptionSource source, AsymmetricKey key)
	{
		if (settings == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246218741));
		}
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246218722));
		}
		if (source.cuwl())
		{
			throw new ArgumentException(StringTable.cgza(1245989744), StringTable.cgza(1246218719));
		}
		if (key == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246218708));
		}
		if (!key.crxt())
		{
			throw new ArgumentException(StringTable.cgza(1246218814), StringTable.cgza(1246218689));
		}
		if (!(key is CipherAlgorithm))
		{
			throw new ArgumentException(StringTable.cgza(1246218781) + key.GetType().FullName);
		}
		this.settings = settings;
		this.source = source;
		cipher = key;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public EncryptionSource Source()
	{
		return source;
	}
	public ByteCursor Decrypt(EncryptedInput input, byte[] data)
	{
		return DecryptWith(input, (CipherAlgorithm)(object)cipher, data);
	}
	protected ByteCursor DecryptWith(EncryptedInput input, CipherAlgorithm algorithm, byte[] data)
	{
		CharacterClass characterClass = input.cwtt();
		byte[] array = axv.agnv(data, 0, data.Length, algorithm, characterClass.GetCode(), settings.acbz());
		return settings.acca(array);
	}
}
