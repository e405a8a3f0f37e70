/*
 * Resolves algorithm names to key-derivation behaviour through three case-insensitive tables that
 * the static constructor fills. The aliases table turns any accepted spelling or dotted identifier
 * into a canonical name, schemes turns a canonical name into one of four scheme names, and
 * identifiers turns a canonical name back into its ItemKey2. The IsCategory checks and
 * IsKnownAlias walk aliases and then schemes, and CreateParameters, CreateEngine and AdjustKey
 * branch on the result. CreateGenerator turns a scheme name into a generator instance and feeds it
 * the password, salt and iteration count.
 */
using System;
using System.Collections.Generic;

internal static partial class AlgorithmRegistry
{
    /// <summary>
    /// Maps every accepted name, including the DottedValue form of several ItemKey2 values, to a
    /// canonical algorithm name; many aliases can share one canonical name.
    /// </summary>
    private static readonly IDictionary<string, string> aliases;
    /// <summary>
    /// Maps a canonical algorithm name to its scheme name; the values use exactly four distinct
    /// scheme strings, the same four that CreateGenerator and the IsCategory checks compare
    /// against.
    /// </summary>
    private static readonly IDictionary<string, string> schemes;
    /// <summary>
    /// Maps a canonical name to its ItemKey2; only some canonical names have an entry here.
    /// </summary>
    private static readonly IDictionary<string, ItemKey2> identifiers;
    /// <summary>
    /// Runs once before the class is first used and fills all three tables; if a key were written
    /// twice, the indexer would keep the value written last.
    /// </summary>
    static AlgorithmRegistry()
    {
        // All three tables compare keys ordinally and ignore case, so an alias or canonical name
        // matches whatever its letter case.
        aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        schemes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        identifiers = new Dictionary<string, ItemKey2>(StringComparer.OrdinalIgnoreCase);
        // Several spellings point to the same canonical name, so every later lookup in schemes
        // uses that one canonical key.
        aliases[StringTable.Get(1246102531)] = StringTable.Get(1246231536);
        aliases[StringTable.Get(1246231525)] = StringTable.Get(1246231498);
        aliases[StringTable.Get(1247762643)] = StringTable.Get(1246231498);
        // ItemKey2 values are registered by their DottedValue string, the same form the ItemKey2
        // overloads below pass in, so an identifier and its textual names resolve alike.
        aliases[StyleKeys.StyleKey028.DottedValue()] = StringTable.Get(1246231498);
        aliases[StringTable.Get(1246231487)] = StringTable.Get(1246231460);
        aliases[StyleKeys.StyleKey021.DottedValue()] = StringTable.Get(1246231460);
        aliases[StringTable.Get(1246231425)] = StringTable.Get(1246231406);
        aliases[StyleKeys.StyleKey022.DottedValue()] = StringTable.Get(1246231406);
        aliases[StringTable.Get(1246231371)] = StringTable.Get(1246231344);
        aliases[StyleKeys.StyleKey023.DottedValue()] = StringTable.Get(1246231344);
        aliases[StringTable.Get(1246231325)] = StringTable.Get(1246231290);
        aliases[StyleKeys.StyleKey024.DottedValue()] = StringTable.Get(1246231290);
        aliases[StringTable.Get(1246106348)] = StringTable.Get(1246231271);
        aliases[StringTable.Get(1246231234)] = StringTable.Get(1246231271);
        aliases[StringTable.Get(1246106324)] = StringTable.Get(1246231271);
        aliases[StringTable.Get(1246231209)] = StringTable.Get(1246231271);
        aliases[StyleKeys.StyleKey025.DottedValue()] = StringTable.Get(1246231271);
        aliases[StringTable.Get(1246106288)] = StringTable.Get(1246231188);
        aliases[StringTable.Get(1246231159)] = StringTable.Get(1246231188);
        aliases[StringTable.Get(1246106264)] = StringTable.Get(1246231188);
        aliases[StringTable.Get(1246231134)] = StringTable.Get(1246231188);
        aliases[StyleKeys.StyleKey026.DottedValue()] = StringTable.Get(1246231188);
        aliases[StringTable.Get(1246145722)] = StringTable.Get(1246231097);
        // The BorderKeys dotted values lead to canonical names that further string aliases below
        // also reach.
        aliases[BorderKeys.Key1.DottedValue()] = StringTable.Get(1246231092);
        aliases[BorderKeys.Key2.DottedValue()] = StringTable.Get(1246231054);
        aliases[BorderKeys.Key3.DottedValue()] = StringTable.Get(1246231008);
        aliases[BorderKeys.Key4.DottedValue()] = StringTable.Get(1246230970);
        aliases[BorderKeys.Key5.DottedValue()] = StringTable.Get(1246230930);
        aliases[BorderKeys.Key6.DottedValue()] = StringTable.Get(1246230890);
        aliases[StringTable.Get(1246106426)] = StringTable.Get(1246230850);
        aliases[StringTable.Get(1246106456)] = StringTable.Get(1246230850);
        aliases[StringTable.Get(1246230819)] = StringTable.Get(1246230850);
        aliases[StyleKeys.StyleKey146.DottedValue()] = StringTable.Get(1246230850);
        aliases[StringTable.Get(1246106368)] = StringTable.Get(1246230796);
        aliases[StringTable.Get(1246106405)] = StringTable.Get(1246230796);
        aliases[StringTable.Get(1246230766)] = StringTable.Get(1246230796);
        aliases[StyleKeys.StyleKey147.DottedValue()] = StringTable.Get(1246230796);
        aliases[StringTable.Get(1246230728)] = StringTable.Get(1246230701);
        aliases[StringTable.Get(1246106205)] = StringTable.Get(1246230701);
        aliases[StringTable.Get(1246230656)] = StringTable.Get(1246230701);
        aliases[StringTable.Get(1246106244)] = StringTable.Get(1246230701);
        aliases[StringTable.Get(1246230628)] = StringTable.Get(1246230701);
        aliases[StringTable.Get(1246230591)] = StringTable.Get(1246230701);
        aliases[StyleKeys.StyleKey148.DottedValue()] = StringTable.Get(1246230701);
        aliases[StringTable.Get(1246230551)] = StringTable.Get(1246232564);
        aliases[StringTable.Get(1246106068)] = StringTable.Get(1246232564);
        aliases[StringTable.Get(1246232527)] = StringTable.Get(1246232564);
        aliases[StringTable.Get(1246106099)] = StringTable.Get(1246232564);
        aliases[StringTable.Get(1246232483)] = StringTable.Get(1246232564);
        aliases[StringTable.Get(1246232454)] = StringTable.Get(1246232564);
        aliases[StyleKeys.StyleKey149.DottedValue()] = StringTable.Get(1246232564);
        aliases[StringTable.Get(1246105996)] = StringTable.Get(1246232414);
        aliases[StringTable.Get(1246106030)] = StringTable.Get(1246232414);
        aliases[StringTable.Get(1246232371)] = StringTable.Get(1246232414);
        aliases[StyleKeys.StyleKey150.DottedValue()] = StringTable.Get(1246232414);
        aliases[StringTable.Get(1246105922)] = StringTable.Get(1246232336);
        aliases[StringTable.Get(1246105955)] = StringTable.Get(1246232336);
        aliases[StringTable.Get(1246232310)] = StringTable.Get(1246232336);
        aliases[StyleKeys.StyleKey151.DottedValue()] = StringTable.Get(1246232336);
        aliases[StringTable.Get(1246105861)] = StringTable.Get(1246231092);
        aliases[StringTable.Get(1246105890)] = StringTable.Get(1246231092);
        aliases[StringTable.Get(1246105817)] = StringTable.Get(1246231092);
        aliases[StringTable.Get(1246105750)] = StringTable.Get(1246231054);
        aliases[StringTable.Get(1246105779)] = StringTable.Get(1246231054);
        aliases[StringTable.Get(1246105706)] = StringTable.Get(1246231054);
        aliases[StringTable.Get(1246105639)] = StringTable.Get(1246231008);
        aliases[StringTable.Get(1246105676)] = StringTable.Get(1246231008);
        aliases[StringTable.Get(1246107643)] = StringTable.Get(1246231008);
        aliases[StringTable.Get(1246107573)] = StringTable.Get(1246230970);
        aliases[StringTable.Get(1246107613)] = StringTable.Get(1246230970);
        aliases[StringTable.Get(1246107494)] = StringTable.Get(1246230930);
        aliases[StringTable.Get(1246107534)] = StringTable.Get(1246230930);
        aliases[StringTable.Get(1246107415)] = StringTable.Get(1246230890);
        aliases[StringTable.Get(1246107455)] = StringTable.Get(1246230890);
        aliases[StringTable.Get(1246232276)] = StringTable.Get(1246232252);
        aliases[StringTable.Get(1246232222)] = StringTable.Get(1246232252);
        aliases[StringTable.Get(1246232186)] = StringTable.Get(1246232167);
        aliases[StringTable.Get(1246232134)] = StringTable.Get(1246232167);
        aliases[StringTable.Get(1246102856)] = StringTable.Get(1246232103);
        aliases[StringTable.Get(1246232072)] = StringTable.Get(1246232103);
        aliases[AliasTags.Tag1.DottedValue()] = StringTable.Get(1246232103);
        aliases[StringTable.Get(1246232049)] = StringTable.Get(1246232025);
        aliases[StringTable.Get(1246232000)] = StringTable.Get(1246232025);
        aliases[ColorModes.Entry4.DottedValue()] = StringTable.Get(1246232025);
        aliases[StringTable.Get(1246231983)] = StringTable.Get(1246231959);
        aliases[StringTable.Get(1246231934)] = StringTable.Get(1246231959);
        aliases[ColorModes.Entry1.DottedValue()] = StringTable.Get(1246231959);
        aliases[StringTable.Get(1246231909)] = StringTable.Get(1246231885);
        aliases[StringTable.Get(1246231860)] = StringTable.Get(1246231885);
        aliases[ColorModes.Entry2.DottedValue()] = StringTable.Get(1246231885);
        aliases[StringTable.Get(1246231827)] = StringTable.Get(1246231803);
        aliases[StringTable.Get(1246231778)] = StringTable.Get(1246231803);
        aliases[ColorModes.Entry3.DottedValue()] = StringTable.Get(1246231803);
        aliases[StringTable.Get(1246231753)] = StringTable.Get(1246231734);
        aliases[ObjectIdentifiers.SubBChildB.DottedValue()] = StringTable.Get(1246231734);
        aliases[StringTable.Get(1246231699)] = StringTable.Get(1246231672);
        aliases[ObjectIdentifiers.SubBChildA.DottedValue()] = StringTable.Get(1246231672);
        aliases[StringTable.Get(1246231653)] = StringTable.Get(1246231618);
        aliases[ObjectIdentifiers.SubBChildC.DottedValue()] = StringTable.Get(1246231618);
        aliases[StringTable.Get(1246231599)] = StringTable.Get(1246231568);
        aliases[StringTable.Get(1246106992)] = StringTable.Get(1246229497);
        aliases[StringTable.Get(1246106959)] = StringTable.Get(1246229456);
        aliases[StringTable.Get(1246106918)] = StringTable.Get(1246229423);
        // Each canonical name that appears as a value in aliases has an entry here; an alias whose
        // canonical name lacked one would make IsKnownAlias and every IsCategory check return
        // false.
        schemes[StringTable.Get(1246231536)] = StringTable.Get(1246229382);
        schemes[StringTable.Get(1246231498)] = StringTable.Get(1246229360);
        schemes[StringTable.Get(1246231460)] = StringTable.Get(1246229382);
        schemes[StringTable.Get(1246231406)] = StringTable.Get(1246229382);
        schemes[StringTable.Get(1246231344)] = StringTable.Get(1246229382);
        schemes[StringTable.Get(1246231290)] = StringTable.Get(1246229382);
        schemes[StringTable.Get(1246231271)] = StringTable.Get(1246229382);
        schemes[StringTable.Get(1246231188)] = StringTable.Get(1246229382);
        // This canonical name maps to itself, being the same string as the scheme it belongs to.
        schemes[StringTable.Get(1246231097)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246230850)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246230796)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246230701)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246232564)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246232414)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246232336)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231092)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231054)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231008)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246230970)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246230930)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246230890)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246232252)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246232167)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246232103)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246232025)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231959)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231885)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231803)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231734)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231672)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231618)] = StringTable.Get(1246231097);
        schemes[StringTable.Get(1246231568)] = StringTable.Get(1246231097);
        // These three canonical names are the only ones in the scheme that CreateGenerator serves
        // with BlockStreamGenerator.
        schemes[StringTable.Get(1246229497)] = StringTable.Get(1246229346);
        schemes[StringTable.Get(1246229456)] = StringTable.Get(1246229346);
        schemes[StringTable.Get(1246229423)] = StringTable.Get(1246229346);
        // Twenty-one canonical names get an ItemKey2 here; the remaining canonical names have no
        // identifier entry.
        identifiers[StringTable.Get(1246231460)] = StyleKeys.StyleKey021;
        identifiers[StringTable.Get(1246231406)] = StyleKeys.StyleKey022;
        identifiers[StringTable.Get(1246231344)] = StyleKeys.StyleKey023;
        identifiers[StringTable.Get(1246231290)] = StyleKeys.StyleKey024;
        identifiers[StringTable.Get(1246231271)] = StyleKeys.StyleKey025;
        identifiers[StringTable.Get(1246231188)] = StyleKeys.StyleKey026;
        identifiers[StringTable.Get(1246230850)] = StyleKeys.StyleKey146;
        identifiers[StringTable.Get(1246230796)] = StyleKeys.StyleKey147;
        identifiers[StringTable.Get(1246230701)] = StyleKeys.StyleKey148;
        identifiers[StringTable.Get(1246232564)] = StyleKeys.StyleKey149;
        identifiers[StringTable.Get(1246232414)] = StyleKeys.StyleKey150;
        identifiers[StringTable.Get(1246232336)] = StyleKeys.StyleKey151;
        identifiers[StringTable.Get(1246232103)] = AliasTags.Tag1;
        identifiers[StringTable.Get(1246232025)] = ColorModes.Entry4;
        identifiers[StringTable.Get(1246231959)] = ColorModes.Entry1;
        identifiers[StringTable.Get(1246231885)] = ColorModes.Entry2;
        identifiers[StringTable.Get(1246231803)] = ColorModes.Entry3;
        identifiers[StringTable.Get(1246231734)] = ObjectIdentifiers.SubBChildB;
        identifiers[StringTable.Get(1246231672)] = ObjectIdentifiers.SubBChildA;
        identifiers[StringTable.Get(1246231618)] = ObjectIdentifiers.SubBChildC;
        identifiers[StringTable.Get(1246231498)] = StyleKeys.StyleKey028;
    }

    /// <summary>
    /// Picks the generator class by comparing scheme with each of the four scheme names. It then
    /// calls ProcessBlocks(password, salt, iterations) before returning, so callers receive a
    /// generator already loaded with its inputs. An unknown scheme throws ArgumentException naming
    /// the scheme before any generator is built.
    /// </summary>
    private static BlockCipherBase CreateGenerator(string scheme, ByteWriter3 digest, byte[] password, byte[] salt, int iterations)
    {
        BlockCipherBase generator;
        // string.Equals here is ordinal and case-sensitive, unlike the tables, so scheme must be
        // exactly the string stored in schemes; a null scheme throws NullReferenceException.
        if (scheme.Equals(StringTable.Get(1246229382)))
        {
            generator = new StandardKeyProvider(digest);
        }
        else if (scheme.Equals(StringTable.Get(1246229360)))
        {
            generator = new LegacyKeyDerivation(digest);
        }
        else if (scheme.Equals(StringTable.Get(1246231097)))
        {
            generator = new Pbkdf2Derivation(digest);
        }
        else
        {
            // Reached only after the three other schemes have been ruled out, so the exception
            // fires for any string that matches none of the four.
            if (!scheme.Equals(StringTable.Get(1246229346)))
            {
                throw new ArgumentException(StringTable.Get(1246229340) + scheme, StringTable.Get(1246229307));
            }
            generator = new BlockStreamGenerator();
        }
        // Runs for every branch, so each generator type receives the same three inputs in the same
        // way.
        generator.ProcessBlocks(password, salt, iterations);
        return generator;
    }

    /// <summary>
    /// Resolves alias to its canonical name and then to its scheme. It returns false when either
    /// lookup misses and true only for the scheme that CreateGenerator serves with
    /// Pbkdf2Derivation. A null alias throws ArgumentNullException from the dictionary.
    /// </summary>
    public static bool IsCategoryOne(string alias)
    {
        string algorithm;
        if (!aliases.TryGetValue(alias, out algorithm))
        {
            return false;
        }
        string scheme;
        if (!schemes.TryGetValue(algorithm, out scheme))
        {
            return false;
        }
        return StringTable.Get(1246231097).Equals(scheme);
    }

    /// <summary>
    /// Uses the same two-step lookup as IsCategoryOne and is true only for the scheme that
    /// CreateGenerator serves with StandardKeyProvider; an alias falls into at most one of the four
    /// categories.
    /// </summary>
    public static bool IsCategoryTwo(string alias)
    {
        string algorithm;
        if (!aliases.TryGetValue(alias, out algorithm))
        {
            return false;
        }
        string scheme;
        if (!schemes.TryGetValue(algorithm, out scheme))
        {
            return false;
        }
        return StringTable.Get(1246229382).Equals(scheme);
    }

    /// <summary>
    /// Uses the same two-step lookup and is true only for the scheme that CreateGenerator serves
    /// with LegacyKeyDerivation.
    /// </summary>
    public static bool IsCategoryThree(string alias)
    {
        string algorithm;
        if (!aliases.TryGetValue(alias, out algorithm))
        {
            return false;
        }
        string scheme;
        if (!schemes.TryGetValue(algorithm, out scheme))
        {
            return false;
        }
        return StringTable.Get(1246229360).Equals(scheme);
    }

    /// <summary>
    /// Uses the same two-step lookup and is true only for the scheme that CreateGenerator serves
    /// with BlockStreamGenerator.
    /// </summary>
    public static bool IsCategoryFour(string alias)
    {
        string algorithm;
        if (!aliases.TryGetValue(alias, out algorithm))
        {
            return false;
        }
        string scheme;
        if (!schemes.TryGetValue(algorithm, out scheme))
        {
            return false;
        }
        return StringTable.Get(1246229346).Equals(scheme);
    }

    /// <summary>
    /// True when alias resolves to a canonical name that also has a scheme; because every scheme
    /// value is one of the four categories, this holds exactly when one IsCategory check would
    /// return true.
    /// </summary>
    public static bool IsKnownAlias(string alias)
    {
        string algorithm;
        if (!aliases.TryGetValue(alias, out algorithm))
        {
            return false;
        }
        return schemes.ContainsKey(algorithm);
    }

    /// <summary>
    /// Converts the identifier to its dotted string and uses the string overload, which works
    /// because those dotted forms are registered as aliases.
    /// </summary>
    public static DocumentHandleBase CreateParameters(ItemKey2 algorithm, byte[] salt, int iterations)
    {
        return CreateParameters(algorithm.DottedValue(), salt, iterations);
    }

    /// <summary>
    /// Chooses the parameter type by category: category one gives SaltedParameters and category
    /// three gives DerivationParameters. Every other name, including one absent from the tables,
    /// falls through to KeyAgreementPair2 without an error.
    /// </summary>
    public static DocumentHandleBase CreateParameters(string algorithm, byte[] salt, int iterations)
    {
        if (IsCategoryOne(algorithm))
        {
            return new SaltedParameters(salt, iterations);
        }
        if (IsCategoryThree(algorithm))
        {
            return new DerivationParameters(salt, iterations);
        }
        return new KeyAgreementPair2(salt, iterations);
    }

    /// <summary>
    /// Builds parameters for password-based encryption and accepts only the six ColorModes entries
    /// tested below. Each call draws a fresh random 16-byte IV. The result pairs a derivation spec
    /// under StyleKey027, which carries the salt, iterations and prf binding, with the encryption
    /// spec for the algorithm and IV.
    /// </summary>
    public static DocumentHandleBase CreateParameters(ItemKey2 algorithm, ItemKey2 prf, byte[] salt, int iterations, RandomSource random)
    {
        byte[] iv;
        EncryptionSpec encryptionSpec;
        if (ColorModes.Entry5.IsSame(algorithm) || ColorModes.Entry7.IsSame(algorithm) || ColorModes.Entry9.IsSame(algorithm) || ColorModes.Entry6.IsSame(algorithm) || ColorModes.Entry8.IsSame(algorithm) || ColorModes.Entry10.IsSame(algorithm))
        {
            // The IV is 16 bytes whichever of the six accepted algorithms is passed.
            iv = new byte[16];
            random.NextBytes(iv);
            encryptionSpec = new EncryptionSpec(algorithm, new BinaryValue(iv));
        }
        else
        {
            // Any other algorithm is rejected before random is touched, so no random bytes are
            // consumed on failure.
            throw new ArgumentException(StringTable.Get(1246229296) + algorithm);
        }
        // The left side of the pair holds the derivation details and the right side the cipher
        // spec; CreateEngine reads the right side back through GetRight for category three names.
        return new ItemPair(new KeyDerivationSpec(StyleKeys.StyleKey027, new DerivationParameters(salt, iterations, new Binding(prf, DefaultOptions2.Instance))), encryptionSpec);
    }

    /// <summary>
    /// All DeriveKey overloads forward to the four-argument string overload, and those without the
    /// wrongPkcs12Zero flag pass false.
    /// </summary>
    public static ICipherParameters2 DeriveKey(ItemKey2 algorithm, char[] password, DocumentHandleBase parameters)
    {
        return DeriveKey(algorithm.DottedValue(), password, false, parameters);
    }

    public static ICipherParameters2 DeriveKey(ItemKey2 algorithm, char[] password, bool wrongPkcs12Zero, DocumentHandleBase parameters)
    {
        return DeriveKey(algorithm.DottedValue(), password, wrongPkcs12Zero, parameters);
    }

    /// <summary>
    /// Takes both the algorithm name and its parameters from the binding itself.
    /// </summary>
    public static ICipherParameters2 DeriveKey(Binding algorithm, char[] password)
    {
        return DeriveKey(algorithm.GetAlgorithm().DottedValue(), password, false, algorithm.GetParameters());
    }

    public static ICipherParameters2 DeriveKey(Binding algorithm, char[] password, bool wrongPkcs12Zero)
    {
        return DeriveKey(algorithm.GetAlgorithm().DottedValue(), password, wrongPkcs12Zero, algorithm.GetParameters());
    }

    public static ICipherParameters2 DeriveKey(string algorithm, char[] password, DocumentHandleBase parameters)
    {
        return DeriveKey(algorithm, password, false, parameters);
    }

    /// <summary>
    /// Forwards the dotted form of the identifier to the string overload.
    /// </summary>
    public static object CreateEngine(ItemKey2 algorithm)
    {
        return CreateEngine(algorithm.DottedValue());
    }

    /// <summary>
    /// For category three names, the cipher comes from the algorithm stored on the right side of
    /// the parameters, read as an ItemPair like the one CreateParameters builds when given a prf.
    /// All other names go to the string overload under their own name.
    /// </summary>
    public static object CreateEngine(Binding algorithm)
    {
        string name = algorithm.GetAlgorithm().DottedValue();
        if (IsCategoryThree(name))
        {
            return CipherFactory.Create(ItemPair.FromObject(algorithm.GetParameters().GetDataHandle()).GetRight().GetAlgorithm());
        }
        return CreateEngine(name);
    }

    /// <summary>
    /// Leaves key unchanged unless algorithm ends with one of two suffixes. For those names an
    /// AesKey is rebuilt around an adjusted inner key with its IV kept, and any other key is
    /// treated as KeyMaterial6 and its bytes set to odd parity.
    /// </summary>
    private static ICipherParameters2 AdjustKey(string algorithm, ICipherParameters2 key)
    {
        if (!StringUtil.EndsWithText(algorithm, StringTable.Get(1246229125)) && !StringUtil.EndsWithText(algorithm, StringTable.Get(1246229111)))
        {
            return key;
        }
        // The recursion removes one AesKey layer per call, so nested wrappers are adjusted down to
        // the inner key material.
        if (key is AesKey)
        {
            AesKey withIv = (AesKey)key;
            return new AesKey(AdjustKey(algorithm, withIv.GetParameters()), withIv.GetIV());
        }
        // A key of any other type fails this cast with InvalidCastException.
        byte[] keyBytes = ((KeyMaterial6)key).GetKey();
        // Odd parity is applied to the array returned by GetKey, and that array is then wrapped in
        // a new KeyMaterial6.
        ParityUtil.SetOddParity(keyBytes);
        return new KeyMaterial6(keyBytes);
    }
}
