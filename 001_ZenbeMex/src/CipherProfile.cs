/// <summary>
/// A named set of cipher parameters.
/// </summary>
internal sealed class CipherProfile : ICipherParameters
{
    /// <summary>
    /// Each profile's constructor call also builds its ProfileGenerator from the same numbers, so
    /// every shared profile is fully set up when the type initializes.
    /// </summary>
    public static CipherProfile Basic = new CipherProfile(
        name: "BCH(255,141,8)",
        keyBits: 12323,
        stateBitsA: 142,
        stateBitsB: 134,
        blockBits: 256,
        iterations: 5,
        hashRounds: 3,
        saltBits: 128);

    public static CipherProfile Enhanced = new CipherProfile(
        name: "BCH(255,157,9)",
        keyBits: 24659,
        stateBitsA: 206,
        stateBitsB: 199,
        blockBits: 256,
        iterations: 5,
        hashRounds: 3,
        saltBits: 192);

    public static CipherProfile Strong = new CipherProfile(
        name: "BCH(255,149,10)",
        keyBits: 40973,
        stateBitsA: 274,
        stateBitsB: 264,
        blockBits: 256,
        iterations: 5,
        hashRounds: 3,
        saltBits: 256);

    private CipherProfile(string name, int keyBits, int stateBitsA, int stateBitsB, int blockBits, int iterations,
        int hashRounds, int saltBits)
    {
        this.mName = name;
        this.mKeyBits = keyBits;
        this.mStateBitsA = stateBitsA;
        this.mStateBitsB = stateBitsB;
        this.mBlockBits = blockBits;
        this.mIterations = iterations;
        this.mHashRounds = hashRounds;
        this.mSaltBits = saltBits;

        // The generator receives six of the eight values; the name and the salt size are kept only
        // in this object.
        this.mGenerator = new ProfileGenerator(keyBits, stateBitsA, stateBitsB, blockBits, iterations, hashRounds);
    }

    public int GetKeyBits()
    {
        return this.mKeyBits;
    }

    public int GetKeyBytes()
    {
        // Rounds up to whole bytes: Basic's 12323 bits give (12323 + 7) / 8 = 1541 bytes.
        return (this.mKeyBits + 7) / 8;
    }

    public int GetBlockBytes()
    {
        // Integer division truncates rather than rounding up; each shared profile uses 256 bits,
        // which gives 32 bytes.
        return this.mBlockBits / 8;
    }

    public int GetStateBitsA()
    {
        return this.mStateBitsA;
    }

    public int GetStateBitsB()
    {
        return this.mStateBitsB;
    }

    public int GetBlockBits()
    {
        return this.mBlockBits;
    }

    public int GetIterations()
    {
        return this.mIterations;
    }

    public int GetHashRounds()
    {
        return this.mHashRounds;
    }

    public string GetName()
    {
        return this.mName;
    }

    public int GetSaltBits()
    {
        return this.mSaltBits;
    }

    internal ProfileGenerator GetGenerator()
    {
        // Returns the single instance created in the constructor, so callers of one profile share
        // the same generator.
        return this.mGenerator;
    }

    private readonly string mName;
    private readonly int mKeyBits;
    private readonly int mStateBitsA;
    private readonly int mStateBitsB;
    private readonly int mBlockBits;
    private readonly int mIterations;
    private readonly int mHashRounds;
    private readonly int mSaltBits;
    private readonly ProfileGenerator mGenerator;
}
