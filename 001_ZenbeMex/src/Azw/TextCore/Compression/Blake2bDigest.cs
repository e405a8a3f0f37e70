/*
 * Blake2bDigest absorbs bytes by XOR into a 32-byte buffer `_b`, calling `Compress` each time 32
 * bytes have been absorbed. `DoFinal` pads the buffer, then squeezes output 32 bytes per
 * `Compress` and resets. The constructor runs this cycle once over the key and builds ten `_v` and
 * ten `_m` tables from the 640-byte result.
 */
using System;

namespace Azw.TextCore.Compression
{
    internal sealed class Blake2bDigest : Blake2BDigestBase
    {
        public Blake2bDigest(byte[] key)
        {
            var iv = new byte[40 * 16];
            BlockUpdate(key, 0, key.Length);
            DoFinal(iv, 0, iv.Length);
            // The key has already been absorbed and `DoFinal` has reset the state, so the tables
            // come from a full absorb-and-squeeze pass.
            _v = new ulong[10][];
            _m = new uint[10][];
            for (int j = 0; j < 10; j++)
            {
                _v[j] = new ulong[8];
                _m[j] = new uint[8];
                // Each `_m` row reads 32 bytes from offset 32·j, and each `_v` row reads 64 bytes
                // from offset 64·j, so the rows overlap. For j=9 the `_v` row reads bytes 576–639,
                // which is the end of the 640-byte buffer.
                LittleEndianToUInt32s(_m[j], iv, j << 5);
                LittleEndianToUInt64s(_v[j], iv, j << 6);
            }
        }

        public string GetAlgorithm()
        {
            return EncryptedStrings.Get(-744857075);
        }

        public void Update(byte input)
        {
            _b[_c++] ^= input;
            if (_c == 32)
            {
                Compress(_b);
                _c = 0;
            }
        }

        public void BlockUpdate(byte[] input, int inOff, int len)
        {
            var i = inOff;
            // Addition binds before the shift, so this counts the full blocks, including bytes
            // already buffered. For example, with `_c`=10 and len=60, 70>>5 gives 2 blocks: 22
            // bytes fill the first block and 32 fill the second, leaving 6 bytes buffered.
            var lim = len + _c >> 5;
            for (var j = 0; j < lim; j++)
            {
                while (_c < 32)
                    _b[_c++] ^= input[i++];
                Compress(_b);
                _c = 0;
            }

            while (i < inOff + len)
            {
                _b[_c++] ^= input[i++];
            }
        }

        public int DoFinal(byte[] output, int outOff, int outLen)
        {
            var num = outLen;
            // Padding marks the current fill position and sets the top bit of the last byte before
            // the first squeeze.
            _b[_c] ^= 31;
            _b[31] ^= 128;
            while (outLen >= 32)
            {
                Compress(_b);
                Array.Copy(_b, 0, output, outOff, 32);
                outOff += 32;
                outLen -= 32;
            }

            if (outLen > 0)
            {
                Compress(_b);
                Array.Copy(_b, 0, output, outOff, outLen);
            }

            Reset();
            return num;
        }
    }
}
