    /// <summary>
    /// Record holding one unsigned 16-bit value, zero until SetValue is called, built from another
    /// RecordBase4 passed to the base constructor.
    /// </summary>
    internal sealed class ShortValueRecord : RecordBase4
    {
      private ushort value;
      internal ShortValueRecord(RecordBase4 source) : base(source) { }
      internal ushort GetValue() {
        return value;
      }
      internal void SetValue(ushort newValue) {
        value = newValue;
      }
    }
