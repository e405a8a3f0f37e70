/// <summary>
/// Abstract base that holds seven integer settings behind plain getters and setters. It declares
/// five integer computations for subclasses to implement. BitsNeeded is a shared helper for
/// subclasses that size values in bits.
/// </summary>
internal abstract class PathFactoryBase
{

    private int keyA;

    private int keyB;

    private int keyC;

    private int keyD;

    private int keyE;

    private int keyF;

    private int keyG;

    protected PathFactoryBase()
    {
    }

    public int GetKeyA()
    {
        return keyA;
    }

    public void SetKeyA(int value)
    {
        keyA = value;
    }

    public int GetKeyB()
    {
        return keyB;
    }

    public void SetKeyB(int value)
    {
        keyB = value;
    }

    public int GetKeyC()
    {
        return keyC;
    }

    public void SetKeyC(int value)
    {
        keyC = value;
    }

    public int GetKeyD()
    {
        return keyD;
    }

    public void SetKeyD(int value)
    {
        keyD = value;
    }

    public int GetKeyE()
    {
        return keyE;
    }

    public void SetKeyE(int value)
    {
        keyE = value;
    }

    public int GetKeyF()
    {
        return keyF;
    }

    public void SetKeyF(int value)
    {
        keyF = value;
    }

    public int GetKeyG()
    {
        return keyG;
    }

    public void SetKeyG(int value)
    {
        keyG = value;
    }

    public abstract int ComputeFirst(int value);

    public abstract bool TestPair(int first, int second);

    public abstract int ComputeSecond(int value);

    public abstract int ComputeRange(int start, int end);

    public abstract int ComputeLast(int value);

    /// <summary>
    /// Returns the smallest n for which 1 &lt;&lt; n is at least value. Values of 1 or less give 0.
    /// Example: 5 gives 3, since 4 &lt; 5 &lt;= 8, and 8 also gives 3.
    /// </summary>
    protected static int BitsNeeded(int value)
    {
        int bits = 0;
        for (; value > 1 << bits; bits++)
        {
        }

        return bits;
    }

}
