// A block cipher: initialised for one direction with its parameters, it transforms one block at a time.
internal interface IStreamTransform
{
    void Initialize(bool forEncryption, CipherParameters parameters);

    // The algorithm's name.
    string GetText();

    // Whether a last, partial block may be transformed.
    bool IsDone();

    // The block size in bytes.
    int GetPosition();

    int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);

    void Reset();
}
