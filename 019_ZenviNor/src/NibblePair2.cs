/// <summary>
/// Holds a packed integer together with a flags enum and a point-type enum, and compares and hashes
/// them as three separate fields. The constructor stores only the packed value, so both enums keep
/// their defaults until a setter assigns them.
/// </summary>
internal sealed class NibblePair2 : RecordBase2 {
    private int packed;
    private PathPointFlags flags;
    private PathPointType pointType;

    internal NibblePair2(int value) {
        packed = value;
    }

    internal int Packed() {
        return packed;
    }

    internal void SetPacked(int value) {
        packed = value;
        // For example, 0x2B gives flags 0xB from the low four bits and point type 0x2B0 from the
        // left shift.
        flags = (PathPointFlags)(value & 0xF);
        pointType = (PathPointType)(value << 4);
    }

    public PathPointType HighNibble() {
        return pointType;
    }

    public void SetHighNibble(PathPointType value) {
        pointType = value;
        // Masking with 240 keeps bits 4 to 7 of packed before the value's low byte is ORed in.
        packed &= 240;
        packed |= (byte)value;
    }

    public PathPointFlags LowNibble() {
        return flags;
    }

    public void SetLowNibble(PathPointFlags value) {
        flags = value;
        packed &= 15;
        packed |= (byte)((int)value << 4);
    }

    public override string ToString() {
        return string.Format(ResourceStrings2.GetString(-923733976), packed, flags, pointType);
    }

    private bool IsEqualTo(NibblePair2 other) {
        return packed == other.packed
            && flags == other.flags
            && pointType == other.pointType;
    }

    public override bool Equals(object obj) {
        if (obj == null)
            return false;
        if ((object)this == obj)
            return true;
        return obj is NibblePair2
            && IsEqualTo((NibblePair2)obj);
    }

    public override int GetHashCode() {
        return (((packed * 397)
            ^ (int)flags)
            * 397)
            ^ (int)pointType;
    }

    internal override int GetKind() {
        return 0x01;
    }
}
