/// <summary>
/// IStreamDecoder names an algorithm, initializes with a direction and parameters, and processes
/// blocks. IStreamChain is itself a decoder and adds stepping to a next decoder.
/// </summary>
internal interface IStreamDecoder
{
    string AlgorithmName();

    void Initialize(bool forEncryption, ICipherParameters2 parameters);

    int Size();

    int ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);
}

internal interface IStreamChain : IStreamDecoder
{
    IStreamDecoder Next();

    bool HasNext();

    void Advance();
}
