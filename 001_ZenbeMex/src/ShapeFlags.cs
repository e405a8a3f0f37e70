/// <summary>
/// A mutable holder for one int of bits, with a getter and setter pair for each single-bit mask;
/// each pair reads or writes just that mask through BitUtils. The parameterless constructor starts
/// from a fixed preset pattern. The int constructor and the Bits setter take a whole pattern as
/// given, so bits outside the named masks are carried along unchanged.
/// </summary>
internal sealed class ShapeFlags {
    private int bits;
    internal ShapeFlags() {
        // This is the preset for every default-constructed instance; changing it changes which
        // flags all such instances report.
        bits = 20516;
    }
    internal ShapeFlags(int value) {
        bits = value;
    }
    internal int Bits() {
        return bits;
    }
    /// <summary>
    /// Replaces every bit at once, which overwrites any flag set earlier.
    /// </summary>
    internal void Bits(int value) {
        bits = value;
    }
    internal bool Flag1() {
        // Each getter asks BitUtils.AnyBitSet about its own mask only; with bits = 6, Flag2 and
        // Flag4 are true and Flag1 is false.
        return BitUtils.AnyBitSet(bits, 1);
    }
    internal void Flag1(bool value) {
        SetFlag(1, value);
    }
    internal bool Flag2() {
        return BitUtils.AnyBitSet(bits, 2);
    }
    internal void Flag2(bool value) {
        SetFlag(2, value);
    }
    internal bool Flag4() {
        return BitUtils.AnyBitSet(bits, 4);
    }
    internal void Flag4(bool value) {
        SetFlag(4, value);
    }
    internal bool Flag8() {
        return BitUtils.AnyBitSet(bits, 8);
    }
    internal void Flag8(bool value) {
        SetFlag(8, value);
    }
    internal bool Flag32() {
        return BitUtils.AnyBitSet(bits, 32);
    }
    internal void Flag32(bool value) {
        SetFlag(32, value);
    }
    internal bool Flag64() {
        return BitUtils.AnyBitSet(bits, 64);
    }
    internal void Flag64(bool value) {
        SetFlag(64, value);
    }
    internal bool Flag128() {
        return BitUtils.AnyBitSet(bits, 128);
    }
    internal void Flag128(bool value) {
        SetFlag(128, value);
    }
    internal bool Flag256() {
        return BitUtils.AnyBitSet(bits, 256);
    }
    internal void Flag256(bool value) {
        SetFlag(256, value);
    }
    internal bool Flag512() {
        return BitUtils.AnyBitSet(bits, 512);
    }
    internal void Flag512(bool value) {
        SetFlag(512, value);
    }
    internal bool Flag1024() {
        return BitUtils.AnyBitSet(bits, 1024);
    }
    internal void Flag1024(bool value) {
        SetFlag(1024, value);
    }
    internal bool Flag2048() {
        return BitUtils.AnyBitSet(bits, 2048);
    }
    internal void Flag2048(bool value) {
        SetFlag(2048, value);
    }
    internal bool Flag4096() {
        return BitUtils.AnyBitSet(bits, 4096);
    }
    internal void Flag4096(bool value) {
        SetFlag(4096, value);
    }
    internal bool Flag8192() {
        return BitUtils.AnyBitSet(bits, 8192);
    }
    internal void Flag8192(bool value) {
        SetFlag(8192, value);
    }
    internal bool Flag16384() {
        return BitUtils.AnyBitSet(bits, 16384);
    }
    internal void Flag16384(bool value) {
        SetFlag(16384, value);
    }
    internal bool Flag32768() {
        return BitUtils.AnyBitSet(bits, 32768);
    }
    internal void Flag32768(bool value) {
        SetFlag(32768, value);
    }
    /// <summary>
    /// Every setter comes here with its single-bit mask, and the result of SetOrClearBits for the
    /// current bits, that mask and the wanted state replaces bits.
    /// </summary>
    private void SetFlag(int mask, bool value) {
        bits = BitUtils.SetOrClearBits(bits, mask, value);
    }
}
