/// <summary>
/// Initialised with an encryption flag and ICipherParameters. It takes single bytes or array slices
/// through void overloads and writes into caller arrays at an offset through overloads that return
/// an int, and it also offers two Buffer accessors and Flush.
/// </summary>
internal interface IBlockStream
{
    string Process();

    void Process(bool forEncryption, ICipherParameters parameters);

    void Process(byte input);

    void Process(byte[] input, int offset, int length);

    int Process(byte input, byte[] output, int outputOffset);

    int Process(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

    int Process(byte[] output, int outputOffset);

    byte[] Buffer();

    int Process(int length);

    int Buffer(int length);

    void Flush();
}
