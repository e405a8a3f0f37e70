/// <summary>
/// Named block processor, initialized with a direction flag and ICipherParameters, that reports its
/// input and output sizes.
/// </summary>
internal interface IStreamWriter2
{
  string Name();

  void Initialize(bool forEncryption, ICipherParameters parameters);

  int GetInputSize();

  int GetOutputSize();

  byte[] Process(byte[] input, int offset, int length);
}
