/*
 * Decodes an EMF gradient-fill record. After the bounds it reads the vertex count, the element
 * count and the mode, then that many vertices and elements; for the two rectangle modes it also
 * reads NTri * 4 bytes kept as padding. EnsureCountFitsStream checks each count before its array
 * is allocated, and the decoded record replaces the one passed by reference.
 */
using System.IO;

internal sealed class EmfGradientFillCodec : EmfRecordHandler2
{
    public EmfGradientFillCodec() { }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record,
        BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfGradientFill gradientFill =
            new SelneNo.FileFormats.Emf.Emf.Records.EmfGradientFill(record);
        gradientFill.Bounds = RectangleSerializer.ReadRectangle(reader);
        gradientFill.NVer = reader.ReadInt32();
        gradientFill.NTri = reader.ReadInt32();
        gradientFill.UlMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill)reader.ReadInt32();

        int vertexIndex;
        EnsureCountFitsStream(reader, gradientFill.NVer);
        SelneNo.FileFormats.Emf.Emf.Objects.EmfTriVertex[] vertices =
            new SelneNo.FileFormats.Emf.Emf.Objects.EmfTriVertex[gradientFill.NVer];
        for (vertexIndex = 0; vertexIndex < vertices.Length; vertexIndex++)
        {
            vertices[vertexIndex] = TriVertexReader.Read(reader);
        }

        int rectangleIndex;
        EnsureCountFitsStream(reader, gradientFill.NTri);
        SelneNo.FileFormats.Emf.Emf.Objects.EmfGradientRectangle[] rectangles =
            new SelneNo.FileFormats.Emf.Emf.Objects.EmfGradientRectangle[gradientFill.NTri];
        // The elements are read with the rectangle reader in every mode. The mode only decides the
        // trailing bytes, and it is checked after both arrays are read, so an unknown mode throws
        // only at that point.
        for (rectangleIndex = 0; rectangleIndex < rectangles.Length; rectangleIndex++)
        {
            rectangles[rectangleIndex] = EmfGradientRectangleReader.ReadGradientRectangle(reader);
        }

        byte[] padding;
        switch (gradientFill.UlMode)
        {
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill.GRADIENT_FILL_RECT_H:
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill.GRADIENT_FILL_RECT_V:
                padding = reader.ReadBytes(gradientFill.NTri * 4);
                break;
            case SelneNo.FileFormats.Emf.Emf.Consts.EmfGradientFill.GRADIENT_FILL_TRIANGLE:
                padding = null;
                break;
            default:
                throw new SelneNo.CoreExceptions.ImageFormats.EmfException(
                    StringTable.GetString(1522683807) + gradientFill.UlMode.ToString());
        }

        SelneNo.FileFormats.Emf.Emf.Records.EmfVertexData vertexData =
            new SelneNo.FileFormats.Emf.Emf.Records.EmfVertexData();
        vertexData.VertexObjects = vertices;
        vertexData.VertexIndexes = rectangles;
        vertexData.VertexPadding = padding;
        gradientFill.VertexData = vertexData;
        record = gradientFill;
        return true;
    }

    /// <summary>
    /// Rejects a negative count or one larger than the bytes left, which keeps the array size
    /// within the stream length. Example: 100 bytes left and a count of 1000 throw before any
    /// allocation.
    /// </summary>
    private static void EnsureCountFitsStream(BinaryReader reader, int count)
    {
        long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        if (count < 0 || count > remaining)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException(
                "Gradient fill element count is out of range: " + count.ToString());
        }
    }
}
