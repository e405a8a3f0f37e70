/// <summary>
/// Wraps a modulus and an exponent as CipherState values and transforms byte arrays with them:
/// Apply wraps the input, calls ModPow with the exponent state and then the modulus state, converts
/// the result to bytes and clears both temporary states.
/// </summary>
internal sealed class CipherPair
{
    internal CipherState forwardState;

    internal CipherState reverseState;

    public CipherPair(byte[] modulus, byte[] exponent)
    {
        forwardState = new CipherState(modulus);
        reverseState = new CipherState(exponent);
    }

    public byte[] Apply(byte[] data)
    {
        CipherState input = new CipherState(data);
        CipherState output = input.ModPow(reverseState, forwardState);
        byte[] result = output.ToByteArray();
        input.Clear();
        output.Clear();
        return result;
    }

    public CipherState GetForwardState()
    {
        return forwardState;
    }

    public CipherState GetReverseState()
    {
        return reverseState;
    }
}
