/// <summary>
/// Holds two BigNumber keys built from byte arrays; Encrypt turns the input bytes into a BigNumber,
/// combines it with both keys through dva, returns the bytes from dut, and calls dux on both
/// intermediates.
/// </summary>
internal sealed class TwoKeyCipher
{
    internal BigNumber KeyOne;
    internal BigNumber KeyTwo;

    public TwoKeyCipher(byte[] token, byte[] value)
    {
        KeyOne = new BigNumber(token);
        KeyTwo = new BigNumber(value);
    }

    public byte[] Encrypt(byte[] echo)
    {
        BigNumber g = new BigNumber(echo);
        BigNumber h = g.dva(KeyTwo, KeyOne);
        byte[] data = h.dut();
        g.dux();
        h.dux();

        return data;
    }

    public BigNumber GetKeyOne()
    {
        return KeyOne;
    }

    public BigNumber GetKeyTwo()
    {
        return KeyTwo;
    }

}
