/*
 * Reads 3DS chunk headers and little-endian primitives from a stream, which stays open when the
 * reader is disposed. A chunk header is a 16-bit tag and a 32-bit length that includes the six
 * header bytes. Each list reader takes a 16-bit count followed by that many fixed-size entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.ThreeDS.Elements;

internal sealed class ThreeDsReader : BinaryReader
{
    readonly Encoding encoding;
    internal ThreeDsReader(Stream stream, Encoding textEncoding) : base(stream, textEncoding, true) { encoding = textEncoding; }
    /// <summary>
    /// Captures the chunk's start offset before its header is read.
    /// </summary>
    internal void ReadChunkHeader(ref PackedRecord3 chunk, ref long position) { position = BaseStream.Position; chunk.Tag = ReadUInt16(); chunk.Length = ReadUInt32(); }
    internal void ReadChunkHeader(ref PackedRecord3 chunk) { chunk.Tag = ReadUInt16(); chunk.Length = ReadUInt32(); }
    /// <summary>
    /// Skips the body by reading and discarding its bytes; for example, a length of 20 discards 14.
    /// </summary>
    internal void ReadChunkBody(PackedRecord3 chunk) { ReadBytes((int)chunk.Length - 6); }
    /// <summary>
    /// Bytes are gathered until a zero or the end of the stream and then decoded together with the
    /// given encoding. A terminating zero is consumed; the end of the stream is not.
    /// </summary>
    internal string ReadZeroTerminatedString() { string text = string.Empty; using (MemoryStream buffer = new MemoryStream()) { using (BinaryWriter writer = new BinaryWriter(buffer)) { while (PeekChar() > 0) writer.Write(ReadByte()); if (PeekChar() == 0) ReadByte(); text = encoding.GetString(buffer.ToArray()); } } return text; }
    internal ushort ReadWord() { return ReadUInt16(); }
    internal uint ReadDWord() { return ReadUInt32(); }
    internal float ReadFloat() { return ReadSingle(); }
    /// <summary>
    /// Each byte channel is scaled to 0..1; for example, 255, 128, 0 becomes 1.0, about 0.502, 0.
    /// </summary>
    internal Vector3F ReadColorRgb() { byte red = ReadByte(); byte green = ReadByte(); byte blue = ReadByte(); return new Vector3F(red / 255.0f, green / 255.0f, blue / 255.0f); }
    internal Vector3F ReadVector3() { float x = ReadSingle(); float y = ReadSingle(); float z = ReadSingle(); return new Vector3F(x, y, z); }
    internal void ReadVertexList(List<Vector3F> vertices) { ushort count = ReadUInt16(); for (int index = 0; index < count; index++) { Vector3F vertex = ReadVector3(); vertices.Add(vertex); } }
    internal ThreeDSCoordinateSystem ReadCoordinateSystem() { ThreeDSCoordinateSystem system = new ThreeDSCoordinateSystem { AxisX = ReadVector3(), AxisY = ReadVector3(), AxisZ = ReadVector3(), Center = ReadVector3() }; return system; }
    internal void ReadUvList(List<ThreeDSVectorUV> coordinates) { ushort count = ReadUInt16(); for (int index = 0; index < count; index++) { float u = ReadSingle(); float v = ReadSingle(); coordinates.Add(new ThreeDSVectorUV(u, v)); } }
    internal void ReadFaceList(List<ThreeDSFace> faces) { ushort count = ReadUInt16(); for (int index = 0; index < count; index++) { ushort first = ReadUInt16(); ushort second = ReadUInt16(); ushort third = ReadUInt16(); ushort flags = ReadUInt16(); faces.Add(new ThreeDSFace(new ThreeDSPoly(first, second, third), flags)); } }
    /// <summary>
    /// Reads the material name, then a 16-bit count of face indexes. The group is added to the list
    /// before its faces are filled.
    /// </summary>
    internal void ReadFaceMaterialGroups(List<ThreeDSFaceMaterialGroup> groups) { ThreeDSFaceMaterialGroup group = new ThreeDSFaceMaterialGroup(ReadZeroTerminatedString()); groups.Add(group); ushort count = ReadUInt16(); for (int index = 0; index < count; index++) { ushort face = ReadUInt16(); group.Faces.Add(face); } }
}
