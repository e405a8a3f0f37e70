using System;
static class HashHelper2 {
    public static readonly int SessionSeed = Guid.NewGuid().GetHashCode();
    public static int RotateHash(int d, int e) {
        // Rotates d left by 5 bits, so the top 5 bits wrap around to the bottom.
        var x = (uint) (d <<  5 | (int)((uint)d >> 27));
        // Adds the rotated value to the original before the XOR, because + binds tighter than ^.
        return (int)x + d ^ e;
    }
}
