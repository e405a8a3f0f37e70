/*
 * Wraps a cipher engine created once from the source's payload target, and runs each input block
 * through it with the source's key.
 */
using System.Runtime.CompilerServices;

internal sealed class CipherTransform4 : IBlockProcessor
{
  private readonly CipherSource source;
  private CipherEngine2 engine;

  public CipherTransform4(CipherSource source)
  {
    this.source = source;
    this.InitEngine(this.source.GetPayloadTarget());
  }

  private void InitEngine(PayloadTarget target)
  {
    this.engine = target.CreateEngine();
  }

  public byte[] Transform(byte[] input)
  {
    // Each call allocates a new output buffer sized by the engine.
    byte[] destination = new byte[this.engine.GetOutputSize()];
    this.engine.Process(destination, input, this.source.GetKey());
    return destination;
  }

  [SpecialName]
  public int GetOutputBlockSize()
  {
    // For example, a prefix length of 12 and a suffix length of 0 give 28.
    return this.GetTarget().GetPrefixLength() + this.GetTarget().GetSuffixLength() + 16;
  }

  private PayloadTarget GetTarget()
  {
    return this.source.GetPayloadTarget();
  }
}
