/// <summary>
/// Describes a symmetric cipher engine that is set up for one direction with Initialize, takes data
/// through the Process methods as whole arrays or ranges, ends with the Finish methods, exposes
/// sizing and tag helpers, and uses Reset to start over.
/// </summary>
internal interface ISymmetricCipher
{
    string GetAlgorithmName();

    void Initialize(bool forEncryption, CipherOptions options);

    int GetBlockSize();

    int GetOutputSize(int length);

    int GetPaddedLength(int length);

    byte[] Process(byte[] input);

    byte[] ProcessRange(byte[] input, int offset, int length);

    int ProcessInto(byte[] input, byte[] output, int outputOffset);

    int ProcessRangeInto(byte[] input, int offset, int length, byte[] output, int outputOffset);

    byte[] FinishCipher();

    byte[] FinishWith(byte[] input);

    byte[] FinishRange(byte[] input, int offset, int length);

    int VerifyTag(byte[] output, int outputOffset);

    int ComputeTag(byte[] input, byte[] output, int outputOffset);

    int ComputeTagRange(byte[] input, int offset, int length, byte[] output, int outputOffset);

    void Reset();
}
