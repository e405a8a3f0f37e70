/*
 * Holds a required payload, a flag, an optional extra block and a secondary block without exposing
 * setters. Each array passes through ByteUtil.Copy when stored and again when returned.
 */
using System;

internal sealed class KeyBlob : BinaryBase
{
	private readonly byte[] payload;

	private readonly bool flagged;

	private readonly byte[] extra;

	private readonly byte[] secondary;

	/// <summary>
	/// A null payload throws. A null or empty extra block is stored as null, while a null secondary
	/// block becomes an empty array.
	/// </summary>
	private KeyBlob(byte[] payloadBytes, bool isFlagged, byte[] extraBytes, byte[] secondaryBytes)
	{
		if (payloadBytes == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188368132));
		}
		payload = ByteUtil.Copy(payloadBytes);
		flagged = isFlagged;
		if (extraBytes == null || extraBytes.Length == 0)
		{
			extra = null;
		}
		else
		{
			extra = ByteUtil.Copy(extraBytes);
		}
		if (secondaryBytes == null)
		{
			secondary = new byte[0];
		}
		else
		{
			secondary = ByteUtil.Copy(secondaryBytes);
		}
	}

	/// <summary>
	/// This form sets the flag. The one-argument form leaves the flag false and the secondary block
	/// empty, and neither form supplies an extra block, so it stays null.
	/// </summary>
	public static KeyBlob Create(byte[] payloadBytes, byte[] secondaryBytes)
	{
		return new KeyBlob(payloadBytes, isFlagged: true, null, secondaryBytes);
	}

	public static KeyBlob Create(byte[] payloadBytes)
	{
		return new KeyBlob(payloadBytes, false, null, null);
	}

	public byte[] GetPayload()
	{
		return ByteUtil.Copy(payload);
	}

	public bool IsFlagged()
	{
		return flagged;
	}

	public byte[] GetExtra()
	{
		return ByteUtil.Copy(extra);
	}

	public byte[] GetSecondary()
	{
		return ByteUtil.Copy(secondary);
	}
}
