/// <summary>
/// Keeps two CipherState2 objects built from a forward key and a reverse key and applies them to
/// byte arrays.
/// </summary>
internal sealed class DualCipher
{
    internal CipherState2 ForwardState;
    internal CipherState2 ReverseState;
    public DualCipher(byte[] forwardKey, byte[] reverseKey) : base()
    {
        ForwardState = new CipherState2(forwardKey);
        ReverseState = new CipherState2(reverseKey);
    }


    /// <summary>
    /// Wraps data in a temporary state, passes it to atml with the reverse and forward states,
    /// reads the bytes back with atmn, then calls atmr on both temporary states.
    /// </summary>
    public byte[] Transform(byte[] data)
    {
        CipherState2 input = new CipherState2(data);
        CipherState2 output = input.atml(ReverseState, ForwardState);
        byte[] result = output.atmn();
        input.atmr();
        output.atmr();
        return result;
    }


    public CipherState2 GetForwardState()
    {
        return ForwardState;
    }


    public CipherState2 GetReverseState()
    {
        return ReverseState;
    }
}
