/*
 * Splits one 32-bit word read from a reader into a flag at bit 0, a 4-bit mode at bits 1–4 and a
 * 27-bit size at bits 5–31.
 */
using System.IO;

internal struct PackedHeader2
{
  private uint bits;

  public uint GetFlag() => this.bits & 1U;

  public void SetFlag(uint a) => this.bits = this.bits & ~1U | a & 1U;

  public uint GetMode() => (this.bits & 30U) >> 1;

  public void SetMode(uint a) => this.bits = this.bits & ~30U | a << 1 & 30U;

  public uint GetSize() => (this.bits & 4294967264U) >> 5;

  public void SetSize(uint a) => this.bits = this.bits & 31U | a << 5 & 4294967264U;

  public PackedHeader2 Read(BinaryReader a)
  {
    this.bits = a.ReadUInt32();
    return this;
  }
}
