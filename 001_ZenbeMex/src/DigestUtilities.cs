/*
 * Writes integers to a gFc one byte at a time, most significant byte first, passes byte arrays
 * through gFciFn, and builds gFc instances from parameter objects. Both internal CreateDigest
 * overloads lead into one private method. That method picks a base instance by algorithm and, when
 * needed, wraps it in TruncatedDigest so the reported output length matches the requested one.
 * TruncatedDigest forwards every call to the wrapped instance except gFciFv and gFciFB, which it
 * answers with the shortened length.
 */
using System;
internal static class DigestUtilities
{
    public static void UpdateInt32(int value, gFc digest)
    {
        // Big-endian order: 0x01020304 is passed as 01, 02, 03, 04.
        digest.gFciFt((byte)(value >> 24));
        digest.gFciFt((byte)(value >> 16));
        digest.gFciFt((byte)(value >> 8));
        digest.gFciFt((byte)value);
    }

    public static void UpdateInt16(short value, gFc digest)
    {
        digest.gFciFt((byte)(value >> 8));
        digest.gFciFt((byte)value);
    }

    public static void UpdateBytes(byte[] data, gFc digest)
    {
        digest.gFciFn(data, 0, data.Length);
    }

    public static void UpdateBytes(byte[] data, int offset, int length, gFc digest)
    {
        digest.gFciFn(data, offset, length);
    }

    public static int GetOutputSize(CFS source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(YFP.O(-744860706));
        }
        RFS parameters = source.c();
        // The result is f() shifted left by L(); for example, f() = 32 and L() = 3 give 256.
        return parameters.f() << parameters.L();
    }

    internal static gFc CreateDigest(lFS parameters)
    {
        return CreateDigest(parameters.a(), parameters.r());
    }

    internal static gFc CreateDigest(RFS parameters)
    {
        return CreateDigest(parameters.r(), parameters.f());
    }

    private static gFc CreateDigest(mF3 algorithm, int outputLength)
    {
        gFc digest = CreateBaseDigest(algorithm);
        // When EFK.U.d(algorithm) is true the result is always wrapped, even if the size already
        // matches, so its gFciFv reports outputLength. Other algorithms are wrapped only when the
        // base gFciFv differs from outputLength.
        if (EFK.U.d(algorithm) || digest.gFciFv() != outputLength)
        {
            return new TruncatedDigest(digest, outputLength);
        }
        return digest;
    }

    private static gFc CreateBaseDigest(mF3 algorithm)
    {
        if (EFK.c.d(algorithm))
        {
            return fFx.g(EFK.c);
        }
        if (EFK.U.d(algorithm))
        {
            return fFx.g(EFK.Y);
        }
        string text = YFP.O(-744860735);
        mF3 current = algorithm;
        // A null algorithm leaves text2 null, and the concatenation then yields the prefix text
        // alone.
        string text2;
        if (algorithm == null)
        {
            text2 = null;
        }
        else
        {
            text2 = current.ToString();
        }
        throw new qFS(text + text2);
    }

    internal sealed class TruncatedDigest : gFc
    {
        private readonly gFc inner;
        private readonly int length;

        internal TruncatedDigest(gFc inner, int length)
        {
            this.inner = inner;
            this.length = length;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string gFciFd()
        {
            return this.inner.gFciFd();
        }

        public void gFciFn(byte[] data, int offset, int count)
        {
            this.inner.gFciFn(data, offset, count);
        }

        public int gFciFB(byte[] output, int offset)
        {
            // The inner instance writes its full output into a scratch buffer, and the first
            // length bytes are copied out. A length larger than the inner size makes Array.Copy
            // throw, and output needs length bytes of room from offset.
            byte[] array = new byte[this.inner.gFciFv()];
            this.inner.gFciFB(array, 0);
            Array.Copy(array, 0, output, offset, this.length);
            return this.length;
        }

        public int gFciFc()
        {
            return this.inner.gFciFc();
        }

        public int gFciFv()
        {
            return this.length;
        }

        public void gFciFb()
        {
            this.inner.gFciFb();
        }

        public void gFciFt(byte value)
        {
            this.inner.gFciFt(value);
        }
    }
}
