/*
 * Abstract parameter holder for a name as characters, key bytes and a count. It is built either
 * directly or from an algorithm description whose identifier must equal ResourceKeys.Pbkdf2Id.
 * Subclasses supply CreateHandler, and the getters expose the stored values, with the name
 * returned as a new string.
 */
using System;

internal abstract class KeyResolver2 : CipherParameters
{
	internal readonly char[] NameChars;

	internal readonly byte[] KeyBytes;

	internal readonly int KeyLength;

	internal abstract KeyBytes CreateHandler(string name);

	public KeyResolver2(char[] nameChars, byte[] keyBytes, int keyLength)
	{
		NameChars = (char[])nameChars.Clone();
		KeyBytes = ByteUtil.CloneArray(keyBytes);
		KeyLength = keyLength;
	}

	public KeyResolver2(char[] nameChars, Algorithm algorithm)
	{
		if (!algorithm.GetIdentifier().Equals(ResourceKeys.Pbkdf2Id))
		{
			// Any other identifier throws before a field is assigned.
			throw new ArgumentException("object is not a pbkdf2 params - " + algorithm.GetIdentifier()?.ToString());
		}
		DerivedKeyInfo info = DerivedKeyInfo.GetInstance(algorithm.GetParameters().GetIdentity());
		NameChars = (char[])nameChars.Clone();
		KeyBytes = info.GetKeyBytes();
		// Here KeyLength receives the iteration count from DerivedKeyInfo, not a byte length.
		KeyLength = info.GetIterations().GetIntValue();
	}

	public string GetNameString()
	{
		return new string(NameChars);
	}

	public byte[] GetKeyBytes()
	{
		return ByteUtil.CloneArray(KeyBytes);
	}

	public byte[] GetKeyCopy()
	{
		return GetKeyBytes();
	}

	public int GetKeyLengthValue()
	{
		return KeyLength;
	}

	public string GetAlgorithmName()
	{
		return "http://www.RFC.org/RFC2898.txt";
	}

	public string GetFormatName()
	{
		return StringPool.Lookup(-188285135);
	}

	public byte[] GetParameters()
	{
		return null;
	}
}
