/*
 * Holds a parsed key of type CipherConstants.pu and hands it to the CipherConstants.yrt overloads,
 * either to copy it into a byte array or to process input into output under one of three modes.
 * The key can come from an exactly sized array, from an array and an offset, from a stream, or
 * from an existing object. Each path ends with a non-null key, because Parse turns a null parse
 * result into an exception.
 */
using System;
using System.IO;

internal sealed class BinaryTable : ItemResult
{
	/// <summary>
	/// Chaining through ValidateLength rejects arrays whose length is not exactly HeaderSize before
	/// Parse reads from offset 0.
	/// </summary>
	public BinaryTable(byte[] data) : this(BinaryTable.ValidateLength(data), 0)
	{
	}

	public BinaryTable(byte[] data, int offset) : base(false)
	{
		this.key = BinaryTable.Parse(data, offset);
	}

	public BinaryTable(Stream stream) : base(false)
	{
		byte[] array = new byte[BinaryTable.HeaderSize];
		// If StreamReader2.dkmn reports a count other than HeaderSize, an EndOfStreamException is
		// thrown instead of parsing a partly filled buffer.
		if (BinaryTable.HeaderSize != StreamReader2.dkmn(stream, array))
		{
			throw new EndOfStreamException(StringTable.cgza(1246150559));
		}
		this.key = BinaryTable.Parse(array, 0);
	}

	public BinaryTable(CipherConstants.pu key) : base(false)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246150497));
		}
		this.key = key;
	}

	public void CopyTo(byte[] destination, int offset)
	{
		CipherConstants.yrt(this.key, destination, offset);
	}

	public byte[] ToBytes()
	{
		byte[] array = new byte[BinaryTable.HeaderSize];
		this.CopyTo(array, 0);
		return array;
	}

	/// <summary>
	/// Raw forbids a nonce. WithNonce and SingleBlock require a nonce of at most 255 bytes, and
	/// SingleBlock also requires count to equal CipherConstants.yra. The bool result comes straight
	/// from the chosen yrt call.
	/// </summary>
	public bool Transform(CipherConstants.SampleMode mode, byte[] nonce, byte[] input, int offset, int count, byte[] output, int outputOffset)
	{
		switch (mode)
		{
		case CipherConstants.SampleMode.Raw:
			if (nonce != null)
			{
				throw new ArgumentOutOfRangeException(StringTable.cgza(1246150494));
			}
			return CipherConstants.yrt(output, outputOffset, this.key, input, offset, count);
		case CipherConstants.SampleMode.WithNonce:
			if (nonce == null)
			{
				throw new ArgumentNullException(StringTable.cgza(1246150475));
			}
			if (nonce.Length > 255)
			{
				throw new ArgumentOutOfRangeException(StringTable.cgza(1246150464));
			}
			return CipherConstants.yrt(output, outputOffset, this.key, nonce, input, offset, count);
		case CipherConstants.SampleMode.SingleBlock:
			if (nonce == null)
			{
				throw new ArgumentNullException(StringTable.cgza(1246150461));
			}
			if (nonce.Length > 255)
			{
				throw new ArgumentOutOfRangeException(StringTable.cgza(1246150442));
			}
			if (CipherConstants.yra != count)
			{
				throw new ArgumentOutOfRangeException(StringTable.cgza(1246150439));
			}
			return CipherConstants.yrt(output, outputOffset, this.key, nonce, input, offset);
		default:
			throw new ArgumentOutOfRangeException(StringTable.cgza(1246150428));
		}
	}

	private static CipherConstants.pu Parse(byte[] data, int offset)
	{
		CipherConstants.pu pu = CipherConstants.yrv(data, offset);
		if (pu == null)
		{
			throw new ArgumentException(StringTable.cgza(1246150409));
		}
		return pu;
	}

	private static byte[] ValidateLength(byte[] data)
	{
		if (data.Length != BinaryTable.HeaderSize)
		{
			throw new ArgumentException(StringTable.cgza(1246150586) + BinaryTable.HeaderSize.ToString(), StringTable.cgza(1246150384));
		}
		return data;
	}

	private readonly CipherConstants.pu key;

	public static readonly int HeaderSize = CipherConstants.yrb;
}
