/// <summary>
/// Keeps two big integers built from byte arrays and maps input bytes through ModPow, raising the
/// input value to Decoder modulo Encoder and returning the resulting bytes.
/// </summary>
internal sealed class ByteTransformPair
{
    internal BigInteger Encoder;
    internal BigInteger Decoder;

    public ByteTransformPair(byte[] encoder, byte[] decoder)
    {
        this.Encoder = new BigInteger(encoder);
        this.Decoder = new BigInteger(decoder);
    }

    public byte[] Transform(byte[] data)
    {
        // Null or empty input yields an empty array with no arithmetic done.
        if (data == null || data.Length < 1)
        {
            return new byte[0];
        }

        BigInteger input = new BigInteger(data);
        BigInteger output = input.ModPow(this.Decoder, this.Encoder);
        byte[] result = output.ToByteArray();

        input.Clear();
        output.Clear();

        return result;
    }

    public BigInteger GetEncoder()
    {
        return this.Encoder;
    }

    public BigInteger GetDecoder()
    {
        return this.Decoder;
    }
}
