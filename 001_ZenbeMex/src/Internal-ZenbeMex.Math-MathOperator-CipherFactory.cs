/// <summary>
/// Creates stream-style cipher and MAC writers from an algorithm name or an object identifier.
/// Names pass through an alias table and an identifier table to a canonical name. CreateCipher
/// turns that name into a new engine wrapped in a mode or MAC class. ProcessBytes writes the whole
/// input to such a writer and then reads out everything it has produced. The static constructor
/// fills both tables once, and the rest of the class only reads them.
/// </summary>
internal static class CipherFactory
{
	/// <summary>
	/// Maps accepted spellings to canonical names understood by CreateCipher; lookups ignore case.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<string, string> aliases;

	/// <summary>
	/// Maps object identifiers to canonical names; several identifiers share one name.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<ItemKey2, string> oidNames;

	static CipherFactory()
	{
		aliases = new System.Collections.Generic.Dictionary<string, string>((System.Collections.Generic.IEqualityComparer<string>)System.StringComparer.OrdinalIgnoreCase);
		oidNames = new System.Collections.Generic.Dictionary<ItemKey2, string>();
		oidNames[ObjectIdentifiers2.FifthChildSubIdentifierF] = StringTable.Get(1246101911);
		oidNames[ObjectIdentifiers2.FifthChildSubIdentifierI] = StringTable.Get(1246101888);
		oidNames[ObjectIdentifiers2.FifthChildSubIdentifierG] = StringTable.Get(1246101867);
		oidNames[ObjectIdentifiers2.FifthChildSubIdentifierH] = StringTable.Get(1246101851);
		// This identifier and the next one map to the same name as FifthChildSubIdentifierG, so
		// all three yield the same cipher.
		oidNames[StyleKeys.StyleKey038] = StringTable.Get(1246101867);
		oidNames[PkcsObjectIds.EncryptionAlgorithm] = StringTable.Get(1246101867);
		oidNames[StyleKeys.StyleKey039] = StringTable.Get(1246101834);
		oidNames[StyleKeys.StyleKey040] = StringTable.Get(1246101816);
		oidNames[StyleKeys.StyleKey041] = StringTable.Get(1246101806);
		oidNames[StyleKeys.StyleKey042] = StringTable.Get(1246101788);
		oidNames[StyleKeys.StyleKey043] = StringTable.Get(1246101762);
		oidNames[StyleKeys.StyleKey044] = StringTable.Get(1246101748);
		oidNames[ColorModes.AlgorithmW] = StringTable.Get(1246101726);
		oidNames[ColorModes.AlgorithmX] = StringTable.Get(1246101698);
		oidNames[ColorModes.AlgorithmY] = StringTable.Get(1246101686);
		oidNames[ColorModes.AlgorithmZ] = StringTable.Get(1246101658);
		oidNames[ObjectIdentifiers3.AlgorithmL] = StringTable.Get(1246101646);
		oidNames[ObjectIdentifiers3.AlgorithmM] = StringTable.Get(1246101609);
		aliases[StringTable.Get(1247471039)] = StringTable.Get(1246101588);
		aliases[StringTable.Get(1246101575)] = StringTable.Get(1246101552);
		aliases[StringTable.Get(1246101542)] = StringTable.Get(1246101522);
		aliases[StringTable.Get(1246071999)] = StringTable.Get(1246101507);
		// The name just given as an alias target is also reachable through this identifier, so
		// both routes create the same cipher.
		oidNames[StyleKeys.StyleKey031] = StringTable.Get(1246101507);
		aliases[StringTable.Get(1246103539)] = StringTable.Get(1246103521);
		aliases[StringTable.Get(1246103508)] = StringTable.Get(1246103480);
		aliases[StringTable.Get(1246103459)] = StringTable.Get(1246103452);
		aliases[StringTable.Get(1246103426)] = StringTable.Get(1246103399);
		// This alias and the next one point at the same canonical name as the alias before them.
		aliases[StringTable.Get(1246103353)] = StringTable.Get(1246103399);
		aliases[StringTable.Get(1246103306)] = StringTable.Get(1246103399);
		aliases[StringTable.Get(1246103270)] = StringTable.Get(1246103252);
		aliases[StringTable.Get(1246103231)] = StringTable.Get(1246103190);
		aliases[StringTable.Get(1246164394)] = StringTable.Get(1246103144);
		aliases[StringTable.Get(1246103134)] = StringTable.Get(1246103106);
		aliases[StringTable.Get(1246071978)] = StringTable.Get(1246103083);
		aliases[StringTable.Get(1246103077)] = StringTable.Get(1246103061);
		aliases[StringTable.Get(1247471029)] = StringTable.Get(1246103034);
		aliases[StringTable.Get(1246103029)] = StringTable.Get(1246103014);
		aliases[StringTable.Get(1246107291)] = StringTable.Get(1246102996);
		aliases[StringTable.Get(1246102983)] = StringTable.Get(1246102960);
		aliases[StringTable.Get(1246107365)] = StringTable.Get(1246102950);
		aliases[StringTable.Get(1246161565)] = StringTable.Get(1246102923);
		aliases[StringTable.Get(1246158486)] = StringTable.Get(1246102923);
		aliases[StringTable.Get(1246102917)] = StringTable.Get(1246102903);
		aliases[StringTable.Get(1246102885)] = StringTable.Get(1246102856);
		// The last alias target also gets an identifier entry, so it is reachable both ways.
		oidNames[AliasTags.AlgorithmAlias] = StringTable.Get(1246102856);
	}

	public static byte[] ProcessBytes(string algorithm, ICipherParameters2 parameters, byte[] input)
	{
		// GetCipher throws for unknown names, so no null check is needed before SetSink.
		IStreamWriter cipher = GetCipher(algorithm);
		cipher.SetSink(parameters);
		cipher.Write(input, 0, input.Length);
		return FinishBytes(cipher);
	}

	public static byte[] FinishBytes(IStreamWriter cipher)
	{
		// The output is sized from the writer's current position and then filled by Read from
		// offset 0, so all writing must be finished before this call.
		byte[] output = new byte[cipher.GetPosition()];
		cipher.Read(output, 0);
		return output;
	}

	public static byte[] ProcessAndFinish(IStreamWriter cipher, byte[] input)
	{
		cipher.Write(input, 0, input.Length);
		return FinishBytes(cipher);
	}

	public static IStreamWriter GetCipherByOid(ItemKey2 oid)
	{
		// A null identifier throws ArgumentNullException. An unknown identifier throws
		// CipherException2, and so does a known one whose name CreateCipher does not recognise.
		if (oid == null)
		{
			throw new System.ArgumentNullException(StringTable.Get(1246102834));
		}
		string name;
		if (oidNames.TryGetValue(oid, out name))
		{
			IStreamWriter cipher = CreateCipher(name);
			if (cipher != null)
			{
				return cipher;
			}
		}
		throw new CipherException2(StringTable.Get(1246102831));
	}

	public static IStreamWriter GetCipher(string algorithm)
	{
		if (algorithm == null)
		{
			throw new System.ArgumentNullException(StringTable.Get(1246102793));
		}
		// A resolved alias or identifier name is used exactly as returned; only unresolved input
		// is upper-cased, because CreateCipher compares names with case-sensitive equality. For
		// example, a lower-case spelling missing from the alias table reaches CreateCipher in
		// upper case.
		IStreamWriter cipher = CreateCipher(ResolveAlias(algorithm) ?? algorithm.ToUpperInvariant());
		if (cipher != null)
		{
			return cipher;
		}
		throw new CipherException2(StringTable.Get(1246102790) + algorithm + StringTable.Get(1246109519));
	}

	private static IStreamWriter CreateCipher(string name)
	{
		// A name starting with this prefix loses its first seven characters before any other test.
		if (StringUtil.StartsWithText(name, StringTable.Get(1246102771)))
		{
			name = name.Substring(7);
		}
		// This prefix family is checked before every exact match, so such names never reach the
		// comparisons below. The rest of the name is parsed as the integer passed to CipherCore,
		// starting at index 5 for the two longer prefixes and at index 4 otherwise.
		if (StringUtil.StartsWithText(name, StringTable.Get(1246105215)))
		{
			string size;
			if (StringUtil.StartsWithText(name, StringTable.Get(1246105204)) || StringUtil.StartsWithText(name, StringTable.Get(1246105184)))
			{
				size = name.Substring(5);
			}
			else
			{
				size = name.Substring(4);
			}
			return new CipherCore(ByteUtils.ParseInt32(size));
		}
		if (name == StringTable.Get(1246102765))
		{
			return new CmacGenerator(DefaultSettingsFactory.CreateDefaultSettings());
		}
		if (name == StringTable.Get(1246101588))
		{
			return new CipherBlockBuffer((IStreamDecoder)new BlockCipherBase2());
		}
		if (name == StringTable.Get(1246101552))
		{
			return new OutputFeedbackMode((IStreamDecoder)new BlockCipherBase2());
		}
		if (name == StringTable.Get(1246101522))
		{
			// Same engine as the previous branch, wrapped in CipherBlockBuffer with an extra
			// argument of 64.
			return new CipherBlockBuffer((IStreamDecoder)new BlockCipherBase2(), 64);
		}
		if (name == StringTable.Get(1246102751))
		{
			return new CmacGenerator((IStreamDecoder)new TripleDesCipher());
		}
		if (name == StringTable.Get(1246101507))
		{
			return new CipherBlockBuffer((IStreamDecoder)new TripleDesCipher());
		}
		if (name == StringTable.Get(1246103521))
		{
			return new OutputFeedbackMode((IStreamDecoder)new TripleDesCipher());
		}
		if (name == StringTable.Get(1246103452))
		{
			return new CipherBlockBuffer((IStreamDecoder)new TripleDesCipher(), 64);
		}
		if (name == StringTable.Get(1246103399))
		{
			// Like the previous branch but with a PaddingHelper as a third argument.
			return new CipherBlockBuffer((IStreamDecoder)new TripleDesCipher(), 64, (IBufferChannel)new PaddingHelper());
		}
		// Two canonical names lead to the same CbcMac over BlockCipherBase2.
		if (name == StringTable.Get(1246103480) || name == StringTable.Get(1246103252))
		{
			return new CbcMac((IStreamDecoder)new BlockCipherBase2());
		}
		if (name == StringTable.Get(1246103190))
		{
			return new CbcMac((IStreamDecoder)new BlockCipherBase2(), (IBufferChannel)new PaddingHelper());
		}
		if (name == StringTable.Get(1246103144))
		{
			return new CipherBlockBuffer((IStreamDecoder)new BlowfishLikeEngine());
		}
		if (name == StringTable.Get(1246103106))
		{
			return new OutputFeedbackMode((IStreamDecoder)new BlowfishLikeEngine());
		}
		if (name == StringTable.Get(1246103083))
		{
			return new CipherBlockBuffer((IStreamDecoder)new IdeaCipher());
		}
		if (name == StringTable.Get(1246103061))
		{
			return new OutputFeedbackMode((IStreamDecoder)new IdeaCipher());
		}
		if (name == StringTable.Get(1246103034))
		{
			return new CipherBlockBuffer((IStreamDecoder)new GostLikeEngine());
		}
		if (name == StringTable.Get(1246103014))
		{
			return new OutputFeedbackMode((IStreamDecoder)new GostLikeEngine());
		}
		if (name == StringTable.Get(1246102996))
		{
			return new CipherBlockBuffer((IStreamDecoder)new TeaCipher());
		}
		if (name == StringTable.Get(1246102960))
		{
			return new OutputFeedbackMode((IStreamDecoder)new TeaCipher());
		}
		if (name == StringTable.Get(1246102950))
		{
			return new StreamEngine();
		}
		if (name == StringTable.Get(1246102923))
		{
			return new MacEngine();
		}
		if (name == StringTable.Get(1246102903))
		{
			return new DigestEngine();
		}
		// Unrecognised names give null, which GetCipher and GetCipherByOid turn into
		// CipherException2.
		return (IStreamWriter)null;
	}

	private static string ResolveAlias(string algorithm)
	{
		string alias;
		// The alias lookup runs first and ignores case; only a miss falls through to parsing the
		// text as an identifier.
		if (aliases.TryGetValue(algorithm, out alias))
		{
			return alias;
		}
		ItemKey2 oid;
		string name;
		if (ItemKey2.TryParse(algorithm, out oid) && oidNames.TryGetValue(oid, out name))
		{
			return name;
		}
		// Null tells GetCipher to fall back to the upper-cased input.
		return (string)null;
	}
}
