/// <summary>
/// Plain holder for five 16-bit header values and a HeaderRecord payload, each with its own getter
/// and setter. The one derived check, IsChecksumValid, compares the inherited flags and link values
/// and never reads the stored checksum field.
/// </summary>
internal sealed class PacketHeader2 : DimensionStyleData {
    private short versionMajor;
    private short versionMinor;
    private short flags;
    private short sequence;
    private short checksum;
    private HeaderRecord payload;
    internal short GetVersionMajor() {
        return versionMajor;
    }
    internal void SetVersionMajor(short value) {
        versionMajor = value;
    }
    internal short GetVersionMinor() {
        return versionMinor;
    }
    internal void SetVersionMinor(short value) {
        versionMinor = value;
    }
    internal short GetFlags16() {
        return flags;
    }
    internal void SetFlags(short value) {
        flags = value;
    }
    internal short GetSequence() {
        return sequence;
    }
    internal void SetSequence(short value) {
        sequence = value;
    }
    internal short GetChecksum() {
        return checksum;
    }
    internal void SetChecksum(short value) {
        checksum = value;
    }
    internal HeaderRecord GetPayload() {
        return payload;
    }
    internal void SetPayload(HeaderRecord value) {
        payload = value;
    }
    /// <summary>
    /// Returns true unless GetFlags equals the high byte of GetLink's low 16 bits plus 3. For
    /// example, a link of 0x0500 gives 5 + 3 = 8, so flags of 8 return false and any other flags
    /// return true.
    /// </summary>
    internal bool IsChecksumValid() {
        ulong recordFlags = GetFlags();
        return !((long)recordFlags == ((ushort)GetLink() >> 8) + 3);
    }
}
