/// <summary>
/// Wraps a 16-bit flag word, testing bits 0 to 4 and returning the high byte. For example, 0x0312
/// gives true for HasFlag2 and HasFlag16 and a high byte of 3.
/// </summary>
internal sealed class StyleFlags
{
  private ushort flags;

  public StyleFlags(ushort a) => this.flags = a;

  public ushort GetFlags() => this.flags;

  public bool HasFlag1() => ((int) this.flags & 1) != 0;

  public bool HasFlag2() => ((int) this.flags & 2) != 0;

  public bool HasFlag4() => ((int) this.flags & 4) != 0;

  public bool HasFlag8() => ((int) this.flags & 8) != 0;

  public bool HasFlag16() => ((int) this.flags & 16) != 0;

  public byte GetHighByte() => (byte) ((uint) this.flags >> 8);
}
