/*
 * Holds a symmetric key, an optional IV, a key size and an IV flag. The arrays pass through
 * ByteArrayHelper.Clone both when stored and when returned.
 */
using System;

/// <summary>
/// Параметры симметричного ключа.
/// </summary>
internal sealed class SymmetricKeyParameters : CipherParameters3
{
	private readonly byte[] _key;

	private readonly bool _useIv;

	private readonly int _keySize;

	private readonly byte[] _iv;

	private SymmetricKeyParameters(byte[] key, byte[] iv, int keySize, bool useIv)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077759507), StringTable2.Lookup(-2077759927));
		}
		_key = ByteArrayHelper.Clone(key);
		// A null IV is stored as an empty array.
		if (iv == null)
		{
			_iv = new byte[0];
		}
		else
		{
			_iv = ByteArrayHelper.Clone(iv);
		}
		// Only 8, 16, 24 or 32 are accepted; any other size throws ArgumentException.
		switch (keySize)
		{
		default:
			throw new ArgumentException(StringTable2.Lookup(-2077759941));
		case 8:
		case 16:
		case 24:
		case 32:
			_keySize = keySize;
			_useIv = useIv;
			break;
		}
	}

	private static readonly int DefaultKeySize = 32;

	public static SymmetricKeyParameters Create(byte[] key, byte[] iv, int keySize)
	{
		return new SymmetricKeyParameters(key, iv, keySize, true);
	}

	/// <summary>
	/// Uses size 32 and clears the IV flag, whereas Create always sets it.
	/// </summary>
	public static SymmetricKeyParameters CreateWithDefaultKeySize(byte[] key, byte[] iv)
	{
		return new SymmetricKeyParameters(key, iv, DefaultKeySize, false);
	}

	public byte[] GetKey()
	{
		return ByteArrayHelper.Clone(_key);
	}

	public bool GetUseIv()
	{
		return _useIv;
	}

	public int GetKeySize()
	{
		return _keySize;
	}

	public byte[] GetIv()
	{
		return ByteArrayHelper.Clone(_iv);
	}
}
