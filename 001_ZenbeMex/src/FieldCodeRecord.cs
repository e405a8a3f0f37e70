/// <summary>
/// Holds a one-byte character kind and a byte of field flags, reads and writes both as single
/// bytes, and exposes six flag bits through paired getters and setters. The field type is derived
/// from the whole flags value.
/// </summary>
internal sealed class FieldCodeRecord : ISerializable2 {
    private readonly int charKind;
    private int flags;
    internal FieldCodeRecord(int charKind, int flags) {
        this.charKind = charKind;
        this.flags = flags;
    }
    /// <summary>
    /// Reads in the same order Serialize writes: the kind byte first, then the flags byte.
    /// </summary>
    internal FieldCodeRecord(System.IO.BinaryReader reader) {
        this.charKind = reader.ReadByte();
        this.flags = reader.ReadByte();
    }
    void ISerializable2.Serialize(System.IO.BinaryWriter writer) {
        // The casts keep only the low eight bits, so a flags value of 300 is written as 44.
        writer.Write((byte)(this.charKind));
        writer.Write((byte)(this.flags));
    }
    internal int GetFlags() {
        return this.flags;
    }
    internal void SetFlags(int value) {
        this.flags = value;
    }
    internal ZenbeMex.Fields.FieldType GetFieldType() {
        // Passes the whole flags value, flag bits included, to FieldRules.FieldTypeFromCode.
        return FieldRules.FieldTypeFromCode(this.flags);
    }
    internal bool IsDirty() {
        return (this.flags & 128) != 0;
    }
    internal void SetDirty(bool value) {
        // Each setter sets or clears one bit and keeps only the low byte; with flags 0x05,
        // SetDirty(true) gives 0x85.
        this.flags = (byte)BitUtils.SetOrClearBits(this.flags, 128, value);
    }
    internal bool IsLocked() {
        return (this.flags & 64) != 0;
    }
    internal void SetLocked(bool value) {
        this.flags = (byte)BitUtils.SetOrClearBits(this.flags, 64, value);
    }
    internal bool IsPreserved() {
        return (this.flags & 32) != 0;
    }
    internal void SetPreserved(bool value) {
        this.flags = (byte)BitUtils.SetOrClearBits(this.flags, 32, value);
    }
    internal bool IsUnlinked() {
        return (this.flags & 16) != 0;
    }
    internal void SetUnlinked(bool value) {
        this.flags = (byte)BitUtils.SetOrClearBits(this.flags, 16, value);
    }
    internal bool IsSticky() {
        return (this.flags & 8) != 0;
    }
    internal void SetSticky(bool value) {
        this.flags = (byte)BitUtils.SetOrClearBits(this.flags, 8, value);
    }
    internal bool IsHidden() {
        return (this.flags & 4) != 0;
    }
    internal void SetHidden(bool value) {
        this.flags = (byte)BitUtils.SetOrClearBits(this.flags, 4, value);
    }
}
