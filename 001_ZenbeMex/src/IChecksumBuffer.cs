/// <summary>
/// Seeded contract that fills an output range from input bytes, with an optional reset, and reports
/// a bit length.
/// </summary>
internal interface IChecksumBuffer
{
    int BitLength();

    int Generate(byte[] output, int offset, int length, byte[] input, bool reset);

    void Seed(byte[] seed);
}
