/*
 * Static helpers that sort CipherBase4 objects by runtime type, push data through a
 * PasswordCipherStream, and map algorithm names or kinds to CipherSuites identifiers or integer
 * codes. The type checks matter because most helpers cast the cipher straight to one concrete type
 * and throw InvalidCastException on any other. Names or kinds that are not recognised raise
 * NotSupportedException, though GetPrefixKind, GetAlgorithmName and FirstValue return null in
 * their no-match cases.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class DocumentHelpers2
{
	public static KeyStore CreateDefaultOptions()
	{
		return new KeyStoreBuilder().Build();
	}

	public static void WriteText(KeyStore store, Stream stream, string password)
	{
		// Reads the store's contents from the stream, passing the password as a character array; a
		// null password throws before the store is touched.
		store.Load(stream, password.ToCharArray());
	}

	public static bool IsWordEntry(CipherBase4 cipher)
	{
		return cipher is ValueBase;
	}

	public static bool IsLayoutEntry(CipherBase4 cipher)
	{
		return cipher is SymmetricEncryptor;
	}

	public static bool IsCbiKind(CipherBase4 cipher)
	{
		return cipher is CipherKey;
	}

	public static void Touch(IHashSource source)
	{
	}

	/// <summary>
	/// Returns null both when the list is null and when it is empty, so callers cannot tell these
	/// apart; values after the first are ignored.
	/// </summary>
	public static string FirstValue(CertificateChain2 chain, ResourceKey2 key)
	{
		IList<string> values = chain.GetValues(key);
		if (values == null || values.Count == 0)
		{
			return null;
		}
		return values[0];
	}

	/// <summary>
	/// The stream is set up with the flag true and the tables as parameters before any data is
	/// written, and the whole array is written at once; a cipher that is not an EncodedTableSet
	/// throws InvalidCastException.
	/// </summary>
	public static byte[] Transform(CipherBase4 cipher, byte[] data)
	{
		EncodedTableSet tables = (EncodedTableSet)cipher;
		PasswordCipherStream stream = new PasswordCipherStream(tables.Owner(), false);
		stream.Write(true, (ICipherParameters)tables);
		stream.WriteBytes(data, 0, data.Length);
		return stream.ToArray();
	}

	/// <summary>
	/// Same sequence as Transform but with the flag false and a BoxRecord, and the result comes
	/// from TryWriteBytes with the signature.
	/// </summary>
	public static bool Verify(CipherBase4 cipher, byte[] data, byte[] signature)
	{
		BoxRecord record = (BoxRecord)cipher;
		PasswordCipherStream stream = new PasswordCipherStream(record.Owner(), false);
		stream.Write(false, (ICipherParameters)record);
		stream.WriteBytes(data, 0, data.Length);
		return stream.TryWriteBytes(signature);
	}

	/// <summary>
	/// Only the three listed kinds map to an identifier; any other kind throws, and the message is
	/// formatted with that kind's name.
	/// </summary>
	public static string GetFormatName(CipherBase4 cipher)
	{
		CacheEntryData kind = ((ValueBase)cipher).Owner();
		if (kind == CacheEntryData.First)
		{
			return CipherSuites.Signature1.GetId();
		}
		if (kind == CacheEntryData.Second)
		{
			return CipherSuites.Signature2.GetId();
		}
		if (kind == CacheEntryData.Third)
		{
			return CipherSuites.Signature3.GetId();
		}
		throw new NotSupportedException(string.Format(StringTable2.Lookup(-2076898865), kind.GetName()));
	}

	public static string GetTypeName(ContentItem2 item)
	{
		return item.GetPair().GetFirst().GetIdentifier().GetId();
	}

	/// <summary>
	/// Returns null unless the first identifier equals Algorithms.Parameterized and it carries
	/// parameters; in that case only Digest1, Digest2 or Digest3 are accepted and anything else
	/// throws.
	/// </summary>
	public static string GetAlgorithmName(ContentItem2 item)
	{
		PairRecord pair = item.GetPair();
		if (pair.GetFirst().GetIdentifier().IsSame(Algorithms.Parameterized) && pair.GetFirst().GetParameters() != null)
		{
			string id = ArgumentAccessor.FromObject(pair.GetFirst().GetParameters()).GetAlgorithm().GetIdentifier().GetId();
			if (id == CipherSuites.Digest1.GetId() || id == CipherSuites.Digest2.GetId() || id == CipherSuites.Digest3.GetId())
			{
				return id;
			}
			throw new NotSupportedException(StringTable2.Lookup(-2076899301) + id);
		}
		return null;
	}

	/// <summary>
	/// Prefixes are tested case-sensitively in this order and the first match wins, so the order
	/// matters if one prefix begins another; Digest2 is never returned here.
	/// </summary>
	public static string GetPrefixKind(CipherBase4 cipher)
	{
		string name = ((SymmetricEncryptor)cipher).GetAlgorithm().GetName();
		if (name.StartsWith(StringTable2.Lookup(-2076899276), StringComparison.Ordinal))
		{
			return CipherSuites.Digest1.GetId();
		}
		if (name.StartsWith(StringTable2.Lookup(-2076899235), StringComparison.Ordinal))
		{
			return CipherSuites.Digest3.GetId();
		}
		if (name.StartsWith(StringTable2.Lookup(-2076899263), StringComparison.Ordinal))
		{
			return CipherSuites.Digest4.GetId();
		}
		if (name.StartsWith(StringTable2.Lookup(-2076899223), StringComparison.Ordinal))
		{
			return CipherSuites.Digest5.GetId();
		}
		return null;
	}

	/// <summary>
	/// Suffixes are compared ignoring case and the first match wins; a name matching none of the
	/// six throws with the name appended.
	/// </summary>
	public static int GetExtensionCode(CipherBase4 cipher)
	{
		string name = ((SymmetricEncryptor)cipher).GetAlgorithm().GetName();
		if (name.EndsWith(StringTable2.Lookup(-2076899172), StringComparison.OrdinalIgnoreCase))
		{
			return 7856;
		}
		if (name.EndsWith(StringTable2.Lookup(-2076899191), StringComparison.OrdinalIgnoreCase))
		{
			return 17088;
		}
		if (name.EndsWith(StringTable2.Lookup(-2076899194), StringComparison.OrdinalIgnoreCase))
		{
			return 16224;
		}
		if (name.EndsWith(StringTable2.Lookup(-2076899149), StringComparison.OrdinalIgnoreCase))
		{
			return 35664;
		}
		if (name.EndsWith(StringTable2.Lookup(-2076899160), StringComparison.OrdinalIgnoreCase))
		{
			return 29792;
		}
		if (name.EndsWith(StringTable2.Lookup(-2076899163), StringComparison.OrdinalIgnoreCase))
		{
			return 49856;
		}
		throw new NotSupportedException(StringTable2.Lookup(-2076899118) + name);
	}
}
