/*
 * Resolves an algorithm name or object identifier to a new BlockCipher3 instance and runs it over
 * byte input. A static table maps identifiers and alias names to canonical names, with several
 * aliases sharing one. ResolveCodec normalizes the name through that table, strips prefixes, then
 * builds a fresh object by comparing the result against the canonical names. Apply and Drain drive
 * that object: set it up, feed the input, then read out a result sized by the object itself.
 */
using System;
using System.Collections;

internal sealed class CryptoFactory
{
	/// <summary>
	/// Keyed by identifier or alias string and valued with the canonical name that ResolveCodec
	/// compares against; filled once in the static constructor and only read afterwards.
	/// </summary>
	private static readonly IDictionary algorithmNames;

	static CryptoFactory()
	{
		algorithmNames = StreamUtil.CreateDictionary();
		// Several keys map to the same value, so distinct identifiers resolve to the same
		// construction; assigning an existing key again would replace its earlier value.
		algorithmNames[KeyNames.badt.GetIdentifier()] = StringPool.Lookup(-188467237);
		algorithmNames[KeyNames.badw.GetIdentifier()] = StringPool.Lookup(-188467288);
		algorithmNames[KeyNames.badu.GetIdentifier()] = StringPool.Lookup(-188467321);
		algorithmNames[KeyNames.badv.GetIdentifier()] = StringPool.Lookup(-188467305);
		algorithmNames[ResourceKeys.ains.GetIdentifier()] = StringPool.Lookup(-188467321);
		algorithmNames[ResourceKeys.aint.GetIdentifier()] = StringPool.Lookup(-188467610);
		algorithmNames[ResourceKeys.ainu.GetIdentifier()] = StringPool.Lookup(-188467600);
		algorithmNames[ResourceKeys.ainv.GetIdentifier()] = StringPool.Lookup(-188467646);
		algorithmNames[ResourceKeys.ainw.GetIdentifier()] = StringPool.Lookup(-188467620);
		algorithmNames[AesAlgorithms.BaseChild13.GetIdentifier()] = StringPool.Lookup(-188467666);
		algorithmNames[AesAlgorithms.axby.GetIdentifier()] = StringPool.Lookup(-188467654);
		algorithmNames[AesAlgorithms.BaseChild15.GetIdentifier()] = StringPool.Lookup(-188467690);
		algorithmNames[AesAlgorithms.axca.GetIdentifier()] = StringPool.Lookup(-188467486);
		algorithmNames[NodeKeys.BaseChildKeyC.GetIdentifier()] = StringPool.Lookup(-188467458);
		algorithmNames[NodeKeys.abhy.GetIdentifier()] = StringPool.Lookup(-188467491);
		algorithmNames[StringPool.Lookup(-188291970)] = StringPool.Lookup(-188467536);
		algorithmNames[StringPool.Lookup(-188467577)] = StringPool.Lookup(-188467564);
		algorithmNames[StringPool.Lookup(-188479130)] = StringPool.Lookup(-188479126);
		algorithmNames[StringPool.Lookup(-188291655)] = StringPool.Lookup(-188479109);
		algorithmNames[ResourceKeys.ainm.GetIdentifier()] = StringPool.Lookup(-188479109);
		algorithmNames[StringPool.Lookup(-188479157)] = StringPool.Lookup(-188479195);
		algorithmNames[StringPool.Lookup(-188479184)] = StringPool.Lookup(-188479220);
		algorithmNames[StringPool.Lookup(-188479205)] = StringPool.Lookup(-188479000);
		algorithmNames[StringPool.Lookup(-188478982)] = StringPool.Lookup(-188479065);
		algorithmNames[StringPool.Lookup(-188479091)] = StringPool.Lookup(-188479065);
		algorithmNames[StringPool.Lookup(-188479374)] = StringPool.Lookup(-188479065);
		algorithmNames[StringPool.Lookup(-188479450)] = StringPool.Lookup(-188479440);
		algorithmNames[StringPool.Lookup(-188479473)] = StringPool.Lookup(-188479242);
		algorithmNames[StringPool.Lookup(-188398386)] = StringPool.Lookup(-188479268);
		algorithmNames[StringPool.Lookup(-188479314)] = StringPool.Lookup(-188479302);
		algorithmNames[StringPool.Lookup(-188291700)] = StringPool.Lookup(-188479341);
		algorithmNames[StringPool.Lookup(-188478623)] = StringPool.Lookup(-188478607);
		algorithmNames[StringPool.Lookup(-188297235)] = StringPool.Lookup(-188478654);
		algorithmNames[StringPool.Lookup(-188478639)] = StringPool.Lookup(-188478682);
		algorithmNames[StringPool.Lookup(-188465771)] = StringPool.Lookup(-188478672);
		algorithmNames[StringPool.Lookup(-188478713)] = StringPool.Lookup(-188478700);
		algorithmNames[StringPool.Lookup(-188465717)] = StringPool.Lookup(-188478490);
		algorithmNames[StringPool.Lookup(-188393166)] = StringPool.Lookup(-188478477);
		algorithmNames[StringPool.Lookup(-188393921)] = StringPool.Lookup(-188478477);
		algorithmNames[StringPool.Lookup(-188478527)] = StringPool.Lookup(-188478505);
		algorithmNames[StringPool.Lookup(-188478559)] = StringPool.Lookup(-188478532);
		algorithmNames[StringPool.Lookup(-188349700)] = StringPool.Lookup(-188478532);
	}

	public static BlockCipher3 ResolveCodec(ObjectIdentifier oid)
	{
		// Passes the identifier string, so an object identifier and its textual form go through
		// the same alias lookup.
		return ResolveCodec(oid.GetIdentifier());
	}

	public static BlockCipher3 ResolveCodec(string name)
	{
		// The upper-cased name is the lookup key, and a name absent from the table is used as is
		// in its upper-cased form.
		string key = StreamUtil.ToUpperInvariant(name);
		string text = (string)algorithmNames[key];
		if (text == null)
		{
			text = key;
		}
		// When the text starts with this prefix, the first seven characters are dropped before any
		// of the checks below.
		if (StreamUtil.StartsWithOrdinal(text, StringPool.Lookup(-188478582)))
		{
			text = text.Substring(7);
		}
		// This prefix selects the HmacAlgorithm path. Five characters are cut when the text also
		// starts with either of the next two strings, otherwise four, and the remainder goes to
		// Decryptor.azal, whose result is wrapped.
		if (StreamUtil.StartsWithOrdinal(text, StringPool.Lookup(-188467395)))
		{
			string text2;
			if (StreamUtil.StartsWithOrdinal(text, StringPool.Lookup(-188467450)) || StreamUtil.StartsWithOrdinal(text, StringPool.Lookup(-188467446)))
			{
				text2 = text.Substring(5);
			}
			else
			{
				text2 = text.Substring(4);
			}
			return new HmacAlgorithm(Decryptor.azal(text2));
		}
		// Each check returns a new instance, so callers never share state between calls. The first
		// matching name wins, and the same inner engine type appears under several wrappers and
		// argument sets.
		if (text == StringPool.Lookup(-188478568))
		{
			return new CipherEngine(new AesEngine());
		}
		if (text == StringPool.Lookup(-188467536))
		{
			return new CbcMacEngine(new jqv());
		}
		if (text == StringPool.Lookup(-188467564))
		{
			return new BlockBufferWriter(new jqv());
		}
		if (text == StringPool.Lookup(-188479126))
		{
			return new CbcMacEngine(new jqv(), 64);
		}
		if (text == StringPool.Lookup(-188478866))
		{
			return new CipherEngine(new BaseEngine());
		}
		if (text == StringPool.Lookup(-188479109))
		{
			return new CbcMacEngine(new BaseEngine());
		}
		if (text == StringPool.Lookup(-188479195))
		{
			return new BlockBufferWriter(new BaseEngine());
		}
		if (text == StringPool.Lookup(-188479000))
		{
			return new CbcMacEngine(new BaseEngine(), 64);
		}
		if (text == StringPool.Lookup(-188479065))
		{
			return new CbcMacEngine(new BaseEngine(), 64, new BlockPadding2());
		}
		if (text == StringPool.Lookup(-188479220) || text == StringPool.Lookup(-188479440))
		{
			return new TripleDesMac(new jqv());
		}
		if (text == StringPool.Lookup(-188479242))
		{
			return new TripleDesMac(new jqv(), new BlockPadding2());
		}
		if (text == StringPool.Lookup(-188479268))
		{
			return new CbcMacEngine(new hrx());
		}
		if (text == StringPool.Lookup(-188479302))
		{
			return new BlockBufferWriter(new hrx());
		}
		if (text == StringPool.Lookup(-188479341))
		{
			return new CbcMacEngine(new fsh());
		}
		if (text == StringPool.Lookup(-188478607))
		{
			return new BlockBufferWriter(new fsh());
		}
		if (text == StringPool.Lookup(-188478654))
		{
			return new CbcMacEngine(new afr());
		}
		if (text == StringPool.Lookup(-188478682))
		{
			return new BlockBufferWriter(new afr());
		}
		if (text == StringPool.Lookup(-188478672))
		{
			return new CbcMacEngine(new BlockCipher2());
		}
		if (text == StringPool.Lookup(-188478700))
		{
			return new BlockBufferWriter(new BlockCipher2());
		}
		if (text == StringPool.Lookup(-188478490))
		{
			return new GostMac();
		}
		if (text == StringPool.Lookup(-188478477))
		{
			return new cgr();
		}
		if (text == StringPool.Lookup(-188478505))
		{
			return new SipHasher();
		}
		// Reached when the normalized text matches none of the names above; the message embeds
		// that text after prefix stripping.
		throw new PayloadFormatException(StringPool.Lookup(-188478855) + text + StringPool.Lookup(-188471479));
	}

	/// <summary>
	/// Unlike ResolveCodec, this uses the raw identifier without upper-casing and returns null when
	/// the table has no entry.
	/// </summary>
	public static string LookupName(ObjectIdentifier oid)
	{
		return (string)algorithmNames[oid.GetIdentifier()];
	}

	/// <summary>
	/// Resolves by name, passes the parameters to kiu, feeds all of input from offset 0, then
	/// drains the result.
	/// </summary>
	public static byte[] Apply(string name, CipherParameters parameters, byte[] input)
	{
		BlockCipher3 mac = ResolveCodec(name);
		mac.kiu(parameters);
		mac.kiu(input, 0, input.Length);
		return Drain(mac);
	}

	/// <summary>
	/// Sizes the output from kiv() and has kiu write into it from index 0, so the array length
	/// follows what the object reports.
	/// </summary>
	public static byte[] Drain(BlockCipher3 mac)
	{
		byte[] array = new byte[mac.kiv()];
		mac.kiu(array, 0);
		return array;
	}

	/// <summary>
	/// Passes no parameters, so any setup of mac has to be done before this call; otherwise it
	/// matches the name-based Apply after resolution.
	/// </summary>
	public static byte[] Apply(BlockCipher3 mac, byte[] array)
	{
		mac.kiu(array, 0, array.Length);
		return Drain(mac);
	}
}
