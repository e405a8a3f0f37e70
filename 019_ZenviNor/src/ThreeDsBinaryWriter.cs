/*
 * Adds 3DS output helpers to BinaryWriter: little-endian numbers, zero-terminated ASCII text,
 * three-float vectors, four-ushort faces and type-tagged chunks.
 */
using System.IO;
using System.Text;

using ZenviNor;
using ZenviNor.FileFormats.ThreeDS.Elements;

internal sealed class ThreeDsBinaryWriter : BinaryWriter
{
    private void WriteBytes(byte[] data)
    {
        Write(data);
    }

    private void WriteSingle(float value)
    {
        Write(value);
    }

    internal void WriteOctet(byte value)
    {
        Write(value);
    }

    internal void WriteUShort(ushort value)
    {
        Write(value);
    }

    internal void WriteUInt(uint value)
    {
        Write(value);
    }

    internal void WriteAsciiZ(string text)
    {
        // Encoding.ASCII turns characters outside ASCII into '?', and the trailing 0 byte ends the
        // string.
        WriteBytes(Encoding.ASCII.GetBytes(text));
        WriteOctet(0);
    }

    internal void WriteVector3(Vector3F vector)
    {
        WriteSingle(vector.X);
        WriteSingle(vector.Y);
        WriteSingle(vector.Z);
    }

    internal void WriteFace(ThreeDSFace face)
    {
        WriteUShort(face.Poly.A);
        WriteUShort(face.Poly.B);
        WriteUShort(face.Poly.C);
        WriteUShort(face.FaceInfo);
    }

    internal void WriteChunk(ChunkType type, MemoryStream content, ThreeDsBinaryWriter contentWriter)
    {
        // Flushing first makes every byte buffered by contentWriter reach content before its
        // length is taken.
        contentWriter.Flush();
        WriteUShort((ushort) type);
        // The size counts the 2-byte type, the 4-byte size and the content, so 10 content bytes
        // give 16.
        WriteUInt((uint) (content.Length + 2L + 4L));
        WriteBytes(content.ToArray());
    }
}
