/*
 * Abstract base for codecs that turn sizes, names or ranges into CipherParameters, which
 * subclasses implement. It holds key data, an init vector and an int that SetKeyData stores
 * together. The getters hand these back through ByteUtil.mhb. Static helpers turn chars or strings
 * into bytes, and each returns an empty array for null input.
 */
using System;
using System.Text;

internal abstract class ByteCodec2
{
	protected byte[] keyData;

	protected byte[] initVector;

	protected int counter;

	public abstract CipherParameters CreateFromSize(int size);

	public abstract CipherParameters CreateFromNameAndSize(string name, int size);

	public abstract CipherParameters CreateFromRange(int start, int end);

	public abstract CipherParameters CreateFromNameAndRange(string name, int start, int end);

	public abstract CipherParameters CreateByIndex(int index);

	/// <summary>
	/// A null for either array throws ArgumentNullException before any field is assigned, so a
	/// failed call leaves the earlier key data, vector and counter in place.
	/// </summary>
	public virtual void SetKeyData(byte[] hash, byte[] dataEncryptionKey, int algorithm)
	{
		if (hash == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188370156));
		}
		if (dataEncryptionKey == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188370151));
		}
		keyData = ByteUtil.mhb(hash);
		initVector = ByteUtil.mhb(dataEncryptionKey);
		counter = algorithm;
	}

	public virtual byte[] GetKeyData()
	{
		return ByteUtil.mhb(keyData);
	}

	public byte[] GetKeyDataClone()
	{
		return GetKeyData();
	}

	public virtual byte[] GetInitVector()
	{
		return ByteUtil.mhb(initVector);
	}

	public byte[] GetInitVectorClone()
	{
		return GetInitVector();
	}

	public virtual int GetCounter()
	{
		return counter;
	}

	/// <summary>
	/// Null gives an empty array; any other input, empty included, goes to Base64Codec.aeep.
	/// </summary>
	public static byte[] CharsToBytes(char[] chars)
	{
		if (chars == null)
		{
			return new byte[0];
		}
		return Base64Codec.aeep(chars);
	}

	public static byte[] StringToBytes(string text)
	{
		if (text == null)
		{
			return new byte[0];
		}
		return Base64Codec.aeeq(text);
	}

	public static byte[] CharsToUtf8Bytes(char[] chars)
	{
		if (chars == null)
		{
			return new byte[0];
		}
		return Encoding.UTF8.GetBytes(chars);
	}

	public static byte[] StringToUtf8Bytes(string text)
	{
		if (text == null)
		{
			return new byte[0];
		}
		return Encoding.UTF8.GetBytes(text);
	}

	public static byte[] CharsToUnicodeBytes(char[] chars)
	{
		// Passes false, so empty or null input yields no bytes, while non-empty input still gets
		// the trailing zero pair.
		return EncodeBigEndianUnicode(chars, false);
	}

	/// <summary>
	/// Allocates two bytes per char plus two that GetBytes leaves zero, giving a 16-bit zero
	/// terminator: 3 chars give 8 bytes, the last two zero. Null or empty input gives two zero
	/// bytes when terminateEmpty is true, else none.
	/// </summary>
	public static byte[] EncodeBigEndianUnicode(char[] chars, bool terminateEmpty)
	{
		if (chars == null || chars.Length < 1)
		{
			return new byte[terminateEmpty ? 2 : 0];
		}
		byte[] array = new byte[(chars.Length + 1) * 2];
		Encoding.BigEndianUnicode.GetBytes(chars, 0, chars.Length, array, 0);
		return array;
	}
}
