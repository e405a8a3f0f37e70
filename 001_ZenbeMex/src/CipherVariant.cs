/// <summary>
/// Defines eighteen fixed, named cipher configurations as public static instances, each built
/// through the private constructor from a StringTable name, a round count, a key size and two
/// option flags. The constructor packs rounds, key size and both flags into one CipherParameters
/// object, which GetParameters hands out, while the flags themselves are kept nowhere else. Static
/// initializers run in textual order the first time the class is used, so all eighteen name lookups
/// happen then.
/// </summary>
internal sealed class CipherVariant : BinaryItemBase
{
    /// <summary>
    /// Private, so only the static members below create instances; rounds and key size are taken as
    /// given without checks.
    /// </summary>
    private CipherVariant(string name, int rounds, int keySize, bool optionA, bool optionB)
    {
        this.name = name;
        this.rounds = rounds;
        this.keySize = keySize;
        this.parameters = new CipherParameters(rounds, keySize, optionA, optionB);
    }

    /// <summary>
    /// Key sizes 128 and 192 appear only with both flags off, each in round counts 2, 3 and 4.
    /// </summary>
    public static CipherVariant Aes128Two = new CipherVariant(StringTable.GetString(1246113626), 2, 128, false, false);

    public static CipherVariant Aes128Three = new CipherVariant(StringTable.GetString(1246113601), 3, 128, false, false);

    public static CipherVariant Aes128Four = new CipherVariant(StringTable.GetString(1246113589), 4, 128, false, false);

    public static CipherVariant Aes192Two = new CipherVariant(StringTable.GetString(1246113565), 2, 192, false, false);

    public static CipherVariant Aes192Three = new CipherVariant(StringTable.GetString(1246113540), 3, 192, false, false);

    public static CipherVariant Aes192Four = new CipherVariant(StringTable.GetString(1246113512), 4, 192, false, false);

    public static CipherVariant Aes256Two = new CipherVariant(StringTable.GetString(1246113488), 2, 256, false, false);

    public static CipherVariant Aes256Three = new CipherVariant(StringTable.GetString(1246113471), 3, 256, false, false);

    public static CipherVariant Aes256Four = new CipherVariant(StringTable.GetString(1246113443), 4, 256, false, false);

    /// <summary>
    /// Only 256-bit entries set flags: first flag alone, then second alone, then both, each again
    /// for 2, 3 and 4 rounds.
    /// </summary>
    public static CipherVariant Aes256TwoVariantA = new CipherVariant(StringTable.GetString(1246113419), 2, 256, true, false);

    public static CipherVariant Aes256ThreeVariantA = new CipherVariant(StringTable.GetString(1246113394), 3, 256, true, false);

    public static CipherVariant Aes256FourVariantA = new CipherVariant(StringTable.GetString(1246113382), 4, 256, true, false);

    public static CipherVariant Aes256TwoVariantB = new CipherVariant(StringTable.GetString(1246113358), 2, 256, false, true);

    public static CipherVariant Aes256ThreeVariantB = new CipherVariant(StringTable.GetString(1246113335), 3, 256, false, true);

    public static CipherVariant Aes256FourVariantB = new CipherVariant(StringTable.GetString(1246113317), 4, 256, false, true);

    public static CipherVariant Aes256TwoVariantAB = new CipherVariant(StringTable.GetString(1246113295), 2, 256, true, true);

    public static CipherVariant Aes256ThreeVariantAB = new CipherVariant(StringTable.GetString(1246113269), 3, 256, true, true);

    public static CipherVariant Aes256FourVariantAB = new CipherVariant(StringTable.GetString(1246113240), 4, 256, true, true);


    public string GetName()
    {
        return name;
    }

    public int GetRounds()
    {
        return rounds;
    }

    /// <summary>
    /// The encryption key size, in bits.
    /// </summary>
    public int GetKeySize()
    {
        return keySize;
    }

    internal CipherParameters GetParameters()
    {
        return parameters;
    }

    private readonly string name;
    private readonly int rounds;
    private readonly int keySize;
    /// <summary>
    /// Set once in the constructor and returned unchanged by GetParameters.
    /// </summary>
    private readonly CipherParameters parameters;
}
