/*
 * Dword-aligned flagged CAD record that packs an enabled flag and a status into its flags word,
 * and also carries a byte value, a counter and an owner context.
 */
#nullable disable
internal sealed class ControlRegister : FlaggedRecordBase
{
  private int counter;
  private ContextHolder7 owner;

  public ControlRegister(CadEntityFlags sampleData)
    : base(sampleData)
  {
    this.SetLayerInfo(CadLayerInfo.AlignedByDword);
  }

  public bool GetEnabled()
  {
    return this.HasFlag(15);
  }

  public void SetEnabled(bool value)
  {
    this.SetFlag(15, value);
  }

  public EntryKind4 GetStatus()
  {
    // Status is bits 8 to 14 (mask 0x7F00), so flags 0x0305 give status 3.
    return (EntryKind4) (byte) (((int) this.GetFlags() & 32512) >> 8);
  }

  public void SetStatus(EntryKind4 value)
  {
    // The old status bits are cleared first, so the OR below cannot mix old and new values.
    this.SetFlags((short) ((int) this.GetFlags() & -32513));
    this.SetFlags((short) ((int) this.GetFlags() | (int) (short) ((uint) (byte) value << 8)));
  }

  public byte GetValue() => this.GetFlagByte();

  public void SetValue(byte value) => this.SetFlagByte(value);

  public int GetCounter() => this.counter;

  public void SetCounter(int value) => this.counter = value;

  public ContextHolder7 GetOwner() => this.owner;

  public void SetOwner(ContextHolder7 value) => this.owner = value;
}
