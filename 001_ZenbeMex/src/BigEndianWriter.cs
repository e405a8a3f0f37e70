/*
 * Extends BinaryWriter so numeric values can be written most significant byte first when
 * big-endian mode is chosen at construction. Otherwise each override defers to BinaryWriter's
 * usual little-endian output. In big-endian mode, each override takes the value's bytes from
 * BitConverter, reverses them and writes the array. That gives big-endian order on a little-endian
 * machine. The mode cannot change after construction.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
internal sealed class BigEndianWriter : BinaryWriter {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool bigEndian;
    public BigEndianWriter(Stream stream) : base(stream) {
    }
    public BigEndianWriter(Stream stream, Encoding encoding) : base(stream, encoding) {
    }
    public BigEndianWriter(Stream stream, Encoding encoding, bool isBigEndian) : base(stream, encoding) {
        bigEndian = isBigEndian;
    }
    /// <summary>
    /// Big-endian mode also picks big-endian UTF-16 for text, so strings and numbers share a byte
    /// order; otherwise text is UTF-8.
    /// </summary>
    public BigEndianWriter(Stream stream, bool isBigEndian) : base(stream, isBigEndian ? Encoding.BigEndianUnicode : Encoding.UTF8) {
        bigEndian = isBigEndian;
    }
    public override void Write(decimal value) {
        if (bigEndian) {
            // Decimals have no big-endian path here, so writing one in that mode throws instead of
            // falling back to little-endian output.
            throw new NotImplementedException();
        }
        base.Write(value);
    }
    public override void Write(double value) {
        if (bigEndian) {
            // Example: on a little-endian machine 1.0 gives bytes 00 00 00 00 00 00 F0 3F, and
            // after the reversal 3F F0 00 00 00 00 00 00 is written.
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            base.Write(bytes);
        } else {
            base.Write(value);
        }
    }
    public override void Write(float value) {
        if (bigEndian) {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            base.Write(bytes);
        } else {
            base.Write(value);
        }
    }
    public override void Write(int value) {
        if (bigEndian) {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            base.Write(bytes);
        } else {
            base.Write(value);
        }
    }
    public override void Write(long value) {
        if (bigEndian) {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            base.Write(bytes);
        } else {
            base.Write(value);
        }
    }
    public override void Write(short value) {
        if (bigEndian) {
            // A short 0x0102 comes out of BitConverter as 02 01 on a little-endian machine and is
            // written as 01 02.
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            base.Write(bytes);
        } else {
            base.Write(value);
        }
    }
    public override void Write(uint value) {
        if (bigEndian) {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            base.Write(bytes);
        } else {
            base.Write(value);
        }
    }
    public override void Write(ulong value) {
        if (bigEndian) {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            base.Write(bytes);
        } else {
            base.Write(value);
        }
    }
    public override void Write(ushort value) {
        if (bigEndian) {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            base.Write(bytes);
        } else {
            base.Write(value);
        }
    }
}
