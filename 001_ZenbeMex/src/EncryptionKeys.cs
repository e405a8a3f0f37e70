/*
 * Holds two pairs of key parts, built from one buffer, from four separate arrays or from
 * ready-made pair objects, with the context passed to the base in every case. The buffer form
 * checks that the length is exactly four times the context's key size and splits it into four
 * equal consecutive slices. GetAllKeys joins the four parts back in that same order, so it
 * reverses the buffer split.
 */
using System;

internal sealed class EncryptionKeys : CryptoKeyBase
{
	internal readonly PrimaryKeyHalves firstKeyHalves;

	internal readonly KeyMaterial secondKeyHalves;

	public EncryptionKeys(CryptoContext2 context, byte[] keyData)
		: base(true, context)
	{
		// Size of one part; with a size of 16 the buffer must be 64 bytes, split at 0, 16, 32, 48
		// and 64.
		int num = context.GetKeySize();
		if (keyData.Length != 4 * num)
		{
			throw new ArgumentException(StringTable.GetString(1246108575));
		}
		firstKeyHalves = new PrimaryKeyHalves(ByteUtil.Slice(keyData, 0, num), ByteUtil.Slice(keyData, num, 2 * num));
		secondKeyHalves = new KeyMaterial(ByteUtil.Slice(keyData, 2 * num, 3 * num), ByteUtil.Slice(keyData, 3 * num, 4 * num));
	}

	/// <summary>
	/// The parts are stored as given; only the buffer constructor checks lengths.
	/// </summary>
	public EncryptionKeys(CryptoContext2 context, byte[] firstPartOne, byte[] firstPartTwo, byte[] secondPartOne, byte[] secondPartTwo)
		: base(true, context)
	{
		firstKeyHalves = new PrimaryKeyHalves(firstPartOne, firstPartTwo);
		secondKeyHalves = new KeyMaterial(secondPartOne, secondPartTwo);
	}

	internal EncryptionKeys(CryptoContext2 context, PrimaryKeyHalves first, KeyMaterial second)
		: base(true, context)
	{
		firstKeyHalves = first;
		secondKeyHalves = second;
	}

	public byte[] GetAllKeys()
	{
		// The order here matches the constructor's slice order, so the result can be passed back
		// to the buffer constructor.
		return ByteUtil.Concat(new byte[][] { firstKeyHalves.PartOne, firstKeyHalves.PartTwo, secondKeyHalves.PartOne, secondKeyHalves.PartTwo });
	}

	public byte[] GetSecondKeyParts()
	{
		return ByteUtil.Concat(new byte[][] { secondKeyHalves.PartOne, secondKeyHalves.PartTwo });
	}

	public byte[] GetFirstKeyPartTwo()
	{
		return ByteUtil.Copy(firstKeyHalves.PartTwo);
	}

	public byte[] GetSecondKeyJoined()
	{
		return ByteUtil.Join(secondKeyHalves.PartOne, secondKeyHalves.PartTwo);
	}

	public byte[] GetSecondKeyPartOne()
	{
		return ByteUtil.Copy(secondKeyHalves.PartOne);
	}

	public byte[] GetSecondKeyPartTwo()
	{
		return ByteUtil.Copy(secondKeyHalves.PartTwo);
	}

	public byte[] GetFirstKeyPartOne()
	{
		return ByteUtil.Copy(firstKeyHalves.PartOne);
	}
}
