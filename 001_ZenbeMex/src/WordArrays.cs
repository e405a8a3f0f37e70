/// <summary>
/// Helpers for fixed-size numbers held as 7 ulong words, word 0 least significant, with 14-word
/// double-width buffers. Copy, Eq, IsOne and IsZero touch exactly seven words and check no lengths.
/// Multiply and Square split uint inputs into two 7-word halves, form the low and high half
/// products and fold them together in zz. They then subtract the product of the half differences,
/// or add it in Multiply when the two Diff results differ, and finally add the carry at word 21.
/// ToBigInteger writes the words big-endian into 56 bytes, so word 6 comes first, and builds a
/// BigNumber2 with sign 1.
/// </summary>
internal static class WordArrays
{
    public static void Copy(ulong[] a, ulong[] z)
    {
        z[0] = a[0];
        z[1] = a[1];
        z[2] = a[2];
        z[3] = a[3];
        z[4] = a[4];
        z[5] = a[5];
        z[6] = a[6];
    }

    public static void Copy(ulong[] x, int xOff, ulong[] z, int zOff)
    {
        z[zOff + 0] = x[xOff + 0];
        z[zOff + 1] = x[xOff + 1];
        z[zOff + 2] = x[xOff + 2];
        z[zOff + 3] = x[xOff + 3];
        z[zOff + 4] = x[xOff + 4];
        z[zOff + 5] = x[xOff + 5];
        z[zOff + 6] = x[xOff + 6];
    }

    public static ulong[] Create()
    {
        return new ulong[7];
    }

    public static ulong[] CreateExt()
    {
        return new ulong[14];
    }

    public static bool Eq(ulong[] x, ulong[] y)
    {
        for (int i = 6; i >= 0; --i)
        {
            if (x[i] != y[i])
                return false;
        }
        return true;
    }

    public static bool IsOne(ulong[] x)
    {
        if (x[0] != 1UL)
            return false;
        for (int i = 1; i < 7; ++i)
        {
            if (x[i] != 0UL)
                return false;
        }
        return true;
    }

    public static bool IsZero(ulong[] x)
    {
        for (int i = 0; i < 7; ++i)
        {
            if (x[i] != 0UL)
                return false;
        }
        return true;
    }

    public static void Multiply(uint[] x, uint[] y, uint[] zz)
    {
        Nat224.Mul(x, y, zz);
        Nat224.Mul(x, 7, y, 7, zz, 14);

        uint carry = Nat224.AddToEachOther(zz, 7, zz, 14);
        uint carryLow = carry + Nat224.AddTo(zz, 0, zz, 7, 0U);
        carry += Nat224.AddTo(zz, 21, zz, 14, carryLow);

        uint[] dx = Nat224.Create();
        uint[] dy = Nat224.Create();
        bool negative = Nat224.Diff(x, 7, x, 0, dx, 0) != Nat224.Diff(y, 7, y, 0, dy, 0);

        uint[] tt = Nat224.CreateExt();
        Nat224.Mul(dx, dy, tt);

        carry += negative ? ArrayOps.AddTo(14, tt, 0, zz, 7) : (uint)ArrayOps.SubFrom(14, tt, 0, zz, 7);
        ArrayOps.AddWordAt(28, carry, zz, 21);
    }

    public static void Square(uint[] x, uint[] zz)
    {
        Nat224.Square(x, zz);
        Nat224.Square(x, 7, zz, 14);

        uint carry = Nat224.AddToEachOther(zz, 7, zz, 14);
        uint carryLow = carry + Nat224.AddTo(zz, 0, zz, 7, 0U);
        carry += Nat224.AddTo(zz, 21, zz, 14, carryLow);

        uint[] dx = Nat224.Create();
        Nat224.Diff(x, 7, x, 0, dx, 0);

        uint[] tt = Nat224.CreateExt();
        Nat224.Square(dx, tt);

        carry += (uint)ArrayOps.SubFrom(14, tt, 0, zz, 7);
        ArrayOps.AddWordAt(28, carry, zz, 21);
    }

    public static BigNumber2 ToBigInteger(ulong[] x)
    {
        byte[] bb = new byte[56];
        for (int i = 0; i < 7; ++i)
        {
            ulong word = x[i];
            if (word != 0UL)
            {
                ByteWordConverter.UInt64ToBigEndian(word, bb, (6 - i) << 3);
            }
        }
        return new BigNumber2(1, bb);
    }
}
