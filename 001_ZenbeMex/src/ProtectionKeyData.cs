/*
 * Holds key material split into Key and Verifier. Create checks the kind and the input length
 * against the descriptor's bqyz() before splitting, ComputeHash combines both parts with
 * ByteUtil.bxfz, and Verify hands both parts to the descriptor's VerifyWithKey.
 */
using System;

internal sealed partial class ProtectionKeyData : oeq
{
	internal readonly byte[] Key;
	internal readonly byte[] Verifier;
	private byte[] combinedKey;
	internal ProtectionKeyData(ValueKind6 kind, byte[] key, byte[] verifier) : base(false, kind)
	{
		Key = key;
		Verifier = verifier;
	}
	
	public static ProtectionKeyData Create(ValueKind6 kind, byte[] keyData)
	{
		if (kind == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246147146));
		}
		if (keyData == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246147143));
		}
		// The split below assumes at least 32 bytes, and this length check is the only guard for
		// that.
		if (keyData.Length != kind.GetDescriptor().bqyz())
		{
			throw new ArgumentException(StringTable.cgza(1246147288), StringTable.cgza(1246147132));
		}
		
		// Key is the first 32 bytes and Verifier the rest from offset 32, so with a 48-byte input
		// Verifier holds 16 bytes.
		byte[] key = ByteUtil.bxfw(keyData, 0, 32);
		byte[] verifier = ByteUtil.bxfw(keyData, 32, keyData.Length);
		return new ProtectionKeyData(kind, key, verifier);
	}

	public byte[] ComputeHash()
	{
		return ByteUtil.bxfz(Key, Verifier);
	}
	
	internal bool Verify(byte[] data, int offset, int length, byte[] expected)
	{
		return dbzg().GetDescriptor().bqyx(null).VerifyWithKey(expected, expected.Length, data, offset, length, Key, Verifier, avbl());
	}
	
	private static byte[] CombineKeys(ProtectionKeyData keyData)
	{
		return BlockCipherState.CombineHash(keyData.Key, keyData.Verifier);
	}
}
