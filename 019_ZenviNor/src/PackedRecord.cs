/*
 * Holds a packed 32-bit word, an id and a double, read in that order. The word splits into a flag
 * at bit 0, a mode at bits 1–4, an offset at bits 5–17, a length at bits 18–30 and a sign at bit
 * 31.
 */
using System.IO;

internal struct PackedRecord
{
  private uint bits;
  public uint Id;
  public double Value;

  public uint GetFlag() => this.bits & 1U;

  public void SetFlag(uint a) => this.bits = this.bits & ~1U | a & 1U;

  public uint GetMode() => (this.bits & 30U) >> 1;

  public void SetMode(uint a) => this.bits = this.bits & ~30U | a << 1 & 30U;

  public uint GetOffset() => (this.bits & 262112U) >> 5;

  /// <summary>
  /// The offset and length fields are 13 bits each, so any value above 8191 is cut to its low 13
  /// bits.
  /// </summary>
  public void SetOffset(uint a) => this.bits = this.bits & ~262112U | a << 5 & 262112U;

  public uint GetLength() => (this.bits & 2147221504U) >> 18;

  public void SetLength(uint a) => this.bits = this.bits & ~2147221504U | a << 18 & 2147221504U;

  public uint GetSign() => (this.bits & 2147483648U) >> 31;

  public void SetSign(uint a) => this.bits = this.bits & 2147483647U | a << 31 & 2147483648U;

  public PackedRecord Read(BinaryReader a)
  {
    this.bits = a.ReadUInt32();
    this.Id = a.ReadUInt32();
    this.Value = a.ReadDouble();
    return this;
  }
}
