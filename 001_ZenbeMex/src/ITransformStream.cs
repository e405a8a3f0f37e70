/*
 * Block-oriented transform contract. Init chooses direction and options, and ProcessBytes takes
 * input through array and range overloads, returning new arrays or writing into caller buffers at
 * an offset. Finish completes the work through the same overload shapes. Size queries help callers
 * size output buffers, and Reset is also exposed.
 */
#nullable disable
internal interface ITransformStream
{
  string GetAlgorithmName();

  void Init(bool forEncryption, BlockOptions options);

  int GetBlockSize();

  int GetUpdateOutputSize(int length);

  int GetOutputSize(int length);

  byte[] ProcessBytes(byte[] input);

  byte[] ProcessBytes(byte[] input, int offset, int length);

  int ProcessBytes(byte[] input, byte[] output, int outputOffset);

  int ProcessBytes(byte[] input, int offset, int length, byte[] output, int outputOffset);

  byte[] Finish();

  byte[] Finish(byte[] input);

  byte[] Finish(byte[] input, int offset, int length);

  int Finish(byte[] output, int outputOffset);

  int Finish(byte[] input, byte[] output, int outputOffset);

  int Finish(byte[] input, int offset, int length, byte[] output, int outputOffset);

  void Reset();
}
