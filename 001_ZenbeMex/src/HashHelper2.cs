using System;
static class HashHelper2 {
    public static readonly int SessionSeed = Guid.NewGuid().GetHashCode();
    public static int RotateHash(int hash, int value) {
        // Rotates hash left by 5 bits, so the top 5 bits wrap around to the bottom.
        var rotated = (uint) (hash <<  5 | (int)((uint)hash >> 27));
        // Adds the rotated value to the original before the XOR, because + binds tighter than ^.
        return (int)rotated + hash ^ value;
    }
}
