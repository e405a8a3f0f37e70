/*
 * Reads one 32-bit word with a tag and a weight, and unpacks the word into fields: bit 0 is
 * enabled, bits 1–16 the index, bits 17–20 hidden, locked, visible and clipped, and bits 21–31
 * extra.
 */
using System.IO;

internal struct PackedEntry
{
  private uint bits;
  public uint Tag;
  public double Weight;

  public uint GetIsEnabled() => this.bits & 1U;

  public void SetIsEnabled(uint a) => this.bits = this.bits & ~1U | a & 1U;

  public uint GetIndex() => (this.bits & 131070U) >> 1;

  /// <summary>
  /// The value is shifted and then masked to 16 bits, so SetIndex(5) stores 10 in the raw bits
  /// while SetIndex(65536) stores 0.
  /// </summary>
  public void SetIndex(uint a) => this.bits = this.bits & ~131070U | a << 1 & 131070U;

  public uint GetIsHidden() => (this.bits & 131072U) >> 17;

  public void SetIsHidden(uint a) => this.bits = this.bits & ~131072U | a << 17 & 131072U;

  public uint GetIsLocked() => (this.bits & 262144U) >> 18;

  public void SetIsLocked(uint a) => this.bits = this.bits & ~262144U | a << 18 & 262144U;

  public uint GetIsVisible() => (this.bits & 524288U) >> 19;

  public void SetIsVisible(uint a) => this.bits = this.bits & ~524288U | a << 19 & 524288U;

  public uint GetIsClipped() => (this.bits & 1048576U) >> 20;

  public void SetIsClipped(uint a) => this.bits = this.bits & ~1048576U | a << 20 & 1048576U;

  public uint GetExtra() => (this.bits & 4292870144U) >> 21;

  /// <summary>
  /// Keeps the low 21 bits and overwrites all of the higher ones.
  /// </summary>
  public void SetExtra(uint a) => this.bits = this.bits & 2097151U | a << 21 & 4292870144U;

  public PackedEntry Read(BinaryReader a)
  {
    this.bits = a.ReadUInt32();
    this.Tag = a.ReadUInt32();
    this.Weight = a.ReadDouble();
    return this;
  }
}
