/// <summary>
/// A named byte decoder, configured with a direction flag and cipher parameters, that decodes
/// single bytes or ranges and can be reset.
/// </summary>
internal interface IDecoder {
    string GetName();
    void SetOptions(bool forEncryption, ICipherParameters parameters);
    byte DecodeByte(byte value);
    void DecodeBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);
    void Reset();
}
