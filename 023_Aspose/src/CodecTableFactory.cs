/*
 * Builds lookup tables that are read at index Size plus a value: zero below that offset, identity
 * up to the top code, then saturation, then zeros.
 */
using System;

static internal class CodecTableFactory
{
    public static ChunkInfo CreateByteTable()
    {
      ChunkInfo result = new ChunkInfo();

      // Byte layout: [0,256) zero, [256,512) identity, [512,896) 255, [896,1408) zero; reading at
      // 256+300 gives 255, and at 256-5 gives 0.
      byte[] b = new byte[1408];

      int offset = 256;
      result.Size = offset;

      // One to one map.
      for (int i = 0; i < 256; ++i)
        b[offset + i] = (byte)i;
      offset += 128;

      // Saturate.
      for (int i = 128; i < 512; ++i)
        b[offset + i] = 255;

      Array.Clear(b, offset + 512, 384);

      result.Data = b;
      result.Offsets = null;

      return result;
    }

    public static ChunkInfo CreateShortTable()
    {
      ChunkInfo result = new ChunkInfo();

      result.Size = 4096;

      // Same layout at a larger scale: identity at 4096..8191, 4095 at 8192..14335, zeros after
      // that; reading at 4096+5000 gives 4095.
      short[] s = new short[22528];

      int offset = 4096;

      // One to one map.
      for (int i = 0; i < 4096; ++i)
        s[offset + i] = (short)i;
      offset += 2048;

      // Saturate.
      for (int i = 2048; i < 8192; ++i)
        s[offset + i] = 4095;

      Array.Clear(s, offset + 8192, 6144);

      result.Data = null;
      result.Offsets = s;

      return result;
    }
}
