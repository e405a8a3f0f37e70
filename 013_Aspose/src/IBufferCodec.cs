/// <summary>
/// Byte-buffer codec: Initialize takes a mode flag and a byte source; the Process and Finish
/// overloads either return a new array or write into a caller's array at an offset and return an
/// int.
/// </summary>
internal interface IBufferCodec
{
    void Initialize(bool mode, ByteSource source);
    int GetProcessSize(int length);
    int GetFinishSize(int length);
    byte[] Process(byte[] input);
    byte[] Process(byte[] input, int offset, int length);
    int Process(byte[] input, byte[] output, int outputOffset);
    int Process(byte[] input, int offset, int length, byte[] output, int outputOffset);
    byte[] Finish(byte[] input);
    byte[] Finish(byte[] input, int offset, int length);
    int Finish(byte[] output, int outputOffset);
    int Finish(byte[] input, byte[] output, int outputOffset);
    int Finish(byte[] input, int offset, int length, byte[] output, int outputOffset);
}
