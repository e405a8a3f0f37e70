/// <summary>
/// Block codec initialised with a direction flag and BlockOptions; it reports size and finality,
/// processes from an input offset into an output offset, and resets.
/// </summary>
internal interface IBlockCodec
{
    string Process();

    void Process(bool forEncryption, BlockOptions options);

    int Size();

    bool IsFinal();

    int Process(byte[] input, int inputOffset, byte[] output, int outputOffset);

    void Reset();
}
