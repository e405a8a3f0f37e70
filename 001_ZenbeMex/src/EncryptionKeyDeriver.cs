/// <summary>
/// Keeps the random source as returned by KeyFactory.fbkk. Encrypt casts the cipher to
/// EncodedPayload2 and sizes two buffers from its codec parameters. dqoz fills them from a copy of
/// the payload data, and both go to lae in reverse order.
/// </summary>
internal sealed class EncryptionKeyDeriver : IResolver3
{
    private RandomSource3 mRandomSource;

    public EncryptionKeyDeriver(RandomSource3 randomSource)
    {
        mRandomSource = KeyFactory.fbkk(randomSource);
    }

    public IBufferSource Encrypt(CipherBase4 cipher)
    {
        EncodedPayload2 payload = (EncodedPayload2)cipher;
        CodecParameters parameters = payload.fbpl().agnf();
        byte[] first = new byte[parameters.dqpq()];
        byte[] second = new byte[parameters.dqpp()];
        parameters.dqoz(first, second, payload.GetDataCopy(), mRandomSource);
        return new lae(second, first);
    }
}
