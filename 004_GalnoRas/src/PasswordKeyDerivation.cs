/*
 * Abstract base for password-based key derivation. Initialize stores copies of the password and
 * salt along with an iteration count, and subclasses turn these into cipher parameters through the
 * CreateKey and CreateCipher overloads. Static helpers convert passwords to bytes as ASCII, UTF-8
 * or big-endian UTF-16.
 */
using System;
using System.Text;

internal abstract class PasswordKeyDerivation
{
	protected byte[] password;

	protected byte[] salt;

	protected int iterationCount;

	public abstract ICipherParameters CreateKey(int keySize);

	public abstract ICipherParameters CreateKey(string algorithm, int keySize);

	public abstract ICipherParameters CreateKey(int keySize, int ivSize);

	public abstract ICipherParameters CreateKey(string algorithm, int keySize, int ivSize);

	public abstract ICipherParameters CreateCipher(int keySize);

	public virtual void Initialize(byte[] password, byte[] salt, int iterationCount)
	{
		if (password == null)
		{
			throw new ArgumentNullException("password");
		}
		if (salt == null)
		{
			throw new ArgumentNullException("salt");
		}
		// The copies keep stored state apart from later changes to the caller's arrays, and the
		// getters copy again on the way out. The iteration count is stored without any check.
		this.password = ArrayUtilities.CloneBytes(password);
		this.salt = ArrayUtilities.CloneBytes(salt);
		this.iterationCount = iterationCount;
	}

	public virtual byte[] GetPassword()
	{
		return ArrayUtilities.CloneBytes(password);
	}

	public byte[] PasswordBytes()
	{
		return GetPassword();
	}

	public virtual byte[] GetSalt()
	{
		return ArrayUtilities.CloneBytes(salt);
	}

	public byte[] SaltBytes()
	{
		return GetSalt();
	}

	public virtual int GetIterationCount()
	{
		return iterationCount;
	}

	public static byte[] ToBytes(char[] chars)
	{
		return TextEncodingHelper.AsciiCharsToBytes(chars);
	}

	public static byte[] ToBytes(string text)
	{
		return TextEncodingHelper.AsciiStringToBytes(text);
	}

	public static byte[] ToUtf8Bytes(char[] chars)
	{
		return Encoding.UTF8.GetBytes(chars);
	}

	public static byte[] ToUtf8Bytes(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	public static byte[] ToBigEndianUnicodeBytes(char[] chars)
	{
		return EncodeBigEndianUnicode(chars, false);
	}

	public static byte[] EncodeBigEndianUnicode(char[] chars, bool padEmpty)
	{
		if (chars.Length < 1)
		{
			// Empty input gives two zero bytes when padEmpty is set, and no bytes otherwise.
			return new byte[padEmpty ? 2 : 0];
		}
		// One extra char slot stays zero as a two-byte terminator: for {'a','b'} the array is 6
		// bytes, 00 61 00 62 00 00.
		byte[] array = new byte[(chars.Length + 1) * 2];
		Encoding.BigEndianUnicode.GetBytes(chars, 0, chars.Length, array, 0);
		return array;
	}
}
