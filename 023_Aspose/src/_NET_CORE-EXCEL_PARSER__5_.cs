/// <summary>
/// Packs a ChannelType into the low two bits and a ColorMode into the high four bits of one byte;
/// equality compares all three stored values and needs the exact same runtime type. FromByte leaves
/// bits 2 and 3 out of both kind and mode but keeps them in value. For example, kind 2 with mode 5
/// packs to 82 and unpacks back to 2 and 5.
/// </summary>
internal sealed class PackedFlags {
    private byte value;
    private ColorMode mode;
    private ChannelType kind;

    internal PackedFlags(byte value) {
        FromByte(value);
    }

    public PackedFlags(ChannelType kind, ColorMode mode) {
        this.kind = kind;
        this.mode = mode;
        value = (byte)((byte)kind | (byte)mode << 4);
    }

    public byte ToByte() {
        return value;
    }

    public void FromByte(byte value) {
        this.value = value;
        mode = (ColorMode)((byte)(value >> 4));
        kind = (ChannelType)((byte)(value & 3));
    }

    internal ColorMode GetMode() {
        return mode;
    }

    internal ChannelType GetKind() {
        return kind;
    }

    protected bool MatchesFlags(PackedFlags other) {
        return value == other.value && mode == other.mode && kind == other.kind;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }

        if (this == obj) {
            return true;
        }

        if (obj.GetType() != GetType()) {
            return false;
        }

        return MatchesFlags((PackedFlags)obj);
    }

    public override int GetHashCode() {
        return ((value.GetHashCode() * 397) ^ (byte)mode) * 397 ^ (byte)kind;
    }
}
