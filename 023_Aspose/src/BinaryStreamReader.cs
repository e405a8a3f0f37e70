/*
 * Wraps a stream in a BinaryReader rewound to position zero and reads big-endian unsigned integers
 * from it by byte-swapping the little-endian values BinaryReader returns. It then builds arrays of
 * normalized or fixed-point floats from those reads. Every read advances one shared position,
 * which GetPosition and SetPosition expose for seeking.
 */
using System;
using System.IO;

internal sealed class BinaryStreamReader
{
   private BinaryReader BReader;
   public BinaryStreamReader(Stream stream)
   {
      // Rewinding requires a seekable stream, and reading always starts at the beginning, wherever
      // the caller left the stream.
      stream.Position = 0;
      BReader = new BinaryReader(stream);
   }

   public byte ReadUInt8()
   {
      return BReader.ReadByte();
   }

   public ushort ReadUInt16Be()
   {
      return EULB_U16(BReader.ReadUInt16());
   }

   public uint ReadUInt32Be()
   {
      return EULB_U32(BReader.ReadUInt32());
   }

   public ulong ReadUInt64Be()
   {
      return EULB_U64(BReader.ReadUInt64());
   }

   public byte[] ReadBytes(int count)
   {
      return BReader.ReadBytes(count);
   }

   public float[] ReadNormalizedBytes(int count)
   {
      var ret = new float[count];
      for (var i = 0; i < count; i++) {
         // Maps 0..255 onto 0.0..1.0; for example, 255 gives 1.0 and 51 gives 0.2.
         ret[i] = ReadUInt8() / (float) 0xff;
      }

      return ret;
   }
   public float[] ReadNormalizedUInt16s(int count)
   {
      var ret = new float[count];
      for (var i = 0; i < count; i++) {
         ret[i] = ReadUInt16Be() / (float) 0xffff;
      }

      return ret;
   }
   public float[] ReadFixedPoint16s(int count)
   {
      var ret = new float[count];
      for (var i = 0; i < count; i++) {
         // The int cast makes this a signed 16.16 value: 0x00018000 gives 1.5, and 0xFFFF0000
         // gives -1.0.
         ret[i] = (int) ReadUInt32Be() / (float) 0x10000;
      }

      return ret;
   }
   public uint[] ReadUInt32s(int count)
   {
      var ret = new uint[count];
      for (var i = 0; i < count; i++) {
         ret[i] = ReadUInt32Be();
      }

      return ret;
   }

   public void Close()
   {
      BReader.Close();
   }

   private static ushort EULB_U16(ushort x)
   {
      // On a little-endian host GetBytes puts the low byte first, so shifting it up swaps the two
      // bytes: 0x3412 read from bytes 12 34 becomes 0x1234.
      var i = BitConverter.GetBytes(x);
      return (ushort) ((i[0] << 8) | i[1]);
   }
   private static uint EULB_U32(uint x)
   {
      var i = BitConverter.GetBytes(x);
      Array.Reverse(i);
      return BitConverter.ToUInt32(i, 0);
   }
   private static ulong EULB_U64(ulong x)
   {
      var i = BitConverter.GetBytes(x);
      Array.Reverse(i);
      return BitConverter.ToUInt64(i, 0);
   }

   public long GetPosition()
   {
      return BReader.BaseStream.Position;
   }
   public void SetPosition(long pos)
   {
      BReader.BaseStream.Position = pos;
   }
}
