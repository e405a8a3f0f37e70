/// <summary>
/// Holds nine unsigned 32-bit words, word0 through word8, each with a plain getter and setter and
/// no other logic. Values are stored and returned unchanged. Nothing ties the words together,
/// checks them or requires a call order, and since no constructor sets them, a new instance starts
/// with all nine at zero.
/// </summary>
internal sealed class RegisterBank
{
    private uint word0;
    private uint word1;
    private uint word2;
    private uint word3;
    private uint word4;
    private uint word5;
    private uint word6;
    private uint word7;
    private uint word8;

    public uint GetWord0()
    {
        return word0;
    }

    public void SetWord0(uint value)
    {
        word0 = value;
    }

    public uint GetWord1()
    {
        return word1;
    }

    public void SetWord1(uint value)
    {
        word1 = value;
    }

    public uint GetWord2()
    {
        return word2;
    }

    public void SetWord2(uint value)
    {
        word2 = value;
    }

    public uint GetWord3()
    {
        return word3;
    }

    public void SetWord3(uint value)
    {
        word3 = value;
    }

    public uint GetWord4()
    {
        return word4;
    }

    public void SetWord4(uint value)
    {
        word4 = value;
    }

    public uint GetWord5()
    {
        return word5;
    }

    public void SetWord5(uint value)
    {
        word5 = value;
    }

    public uint GetWord6()
    {
        return word6;
    }

    public void SetWord6(uint value)
    {
        word6 = value;
    }

    public uint GetWord7()
    {
        return word7;
    }

    public void SetWord7(uint value)
    {
        word7 = value;
    }

    public uint GetWord8()
    {
        return word8;
    }

    public void SetWord8(uint value)
    {
        word8 = value;
    }
}
