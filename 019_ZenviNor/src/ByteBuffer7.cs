/*
 * Byte list that builds big-endian binary output: 16-bit integers and floats go high byte first,
 * and text goes one byte per character. The whole list is then written to a stream.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ByteBuffer7 : System.Collections.Generic.List<byte> {
    public void AddInt16(int value) {
        // Bits above the low 16 are dropped; 0x1234 adds 0x12 and then 0x34.
        Add((byte)(value >> 8));
        Add((byte)value);
    }

    public void AddText(string value) {
        foreach (char c in value) {
            // A character above 255 keeps only its low byte.
            Add((byte)c);
        }
    }

    public void AddSingle(float value) {
        byte[] data = System.BitConverter.GetBytes(value);
        // Reversing BitConverter's bytes gives big-endian order on a little-endian host.
        Add(data[3]);
        Add(data[2]);
        Add(data[1]);
        Add(data[0]);
    }

    public void WriteToStream(System.IO.Stream s) {
        byte[] data = ToArray();
        s.Write(data, 0, Count);
    }
}
