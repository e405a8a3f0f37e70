/*
 * Reads triangles from a binary STL stream through an IDecoder. The stream holds an 80-byte
 * header, a 4-byte facet count, then 50-byte records, each with a normal, three vertices and a
 * 2-byte colour attribute; every float takes 4 bytes. Init must run first: it puts the read
 * position at byte 84, keeps the decoder and looks in the header for a COLOR= default colour.
 * TryGetNext reads records one after another and checks the stream length against the facet count
 * on each call. TryGetByPointer reads one record at any offset and then restores the position.
 * Both slice the 50 bytes with the TryExtract methods and decode the slices with the TryParse
 * methods.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;
using ZenviNor.FileFormats.Stl.StlObjects;

internal sealed class StlFacetReader : ZenviNor.DisposableObject, IStlInterpreterStrategy
{
    private int facetCount;
    private bool headerRead;
    /// <summary>
    /// Zero means not yet known; the length is fetched from the decoder on first need and then
    /// reused.
    /// </summary>
    private long streamLength;
    /// <summary>
    /// Byte offset of the next record; it is 84 after Init and grows by 50 for each record read.
    /// </summary>
    private int position;
    /// <summary>
    /// Default channels on the 0 to 31 scale. They stay 0 unless the header carries COLOR= followed
    /// by readable bytes.
    /// </summary>
    private byte defaultBlue;
    private byte defaultGreen;
    private byte defaultRed;
    private IDecoder decoder;

    public int ParameterCount => 2;

    /// <summary>
    /// Record layout: 12 bytes of normal, 36 of vertices and 2 of attribute make up the 50-byte
    /// facet size.
    /// </summary>
    private int GetHeaderSize() => 80;
    private int GetFacetSize() => 50;
    /// <summary>
    /// Attribute bits: red in bits 0 to 4, green in 5 to 9, blue in 10 to 14, each masked to 5
    /// bits, and bit 15 selects the header default colour.
    /// </summary>
    private int GetValidBitShift() => 15;
    private int GetRedShift() => 0;
    private ushort GetRedMask() => 31;
    private int GetGreenShift() => 5;
    private ushort GetGreenMask() => 992;
    private int GetBlueShift() => 10;
    private ushort GetBlueMask() => 31744;
    private int GetFacetCountSize() => 4;
    private int GetNormalComponentSize() => 4;
    private int GetNormalComponentCount() => 3;
    private int GetCoordinateSize() => 4;
    private int GetAttributeSize() => 2;

    private int GetVertexSize() => GetCoordinateSize() * GetCoordinateCount();
    private int GetVertexCount() => 3;
    private int GetCoordinateCount() => 3;

    private string GetColorKeyword() => "COLOR=";

    private int GetFacetCount()
    {
        var self = this;
        return self.facetCount;
    }

    private void SetFacetCount(int value)
    {
        facetCount = value;
    }

    private bool IsHeaderRead()
    {
        var self = this;
        return self.headerRead;
    }

    private void SetHeaderRead(bool value)
    {
        headerRead = value;
    }

    private long GetStreamLength()
    {
        var self = this;
        return self.streamLength;
    }

    private void SetStreamLength(long value)
    {
        streamLength = value;
    }

    private int GetPosition()
    {
        var self = this;
        return self.position;
    }

    private void SetPosition(int value)
    {
        position = value;
    }

    private byte GetDefaultBlue()
    {
        var self = this;
        return self.defaultBlue;
    }

    private void SetDefaultBlue(byte value)
    {
        defaultBlue = value;
    }

    private byte GetDefaultGreen()
    {
        var self = this;
        return self.defaultGreen;
    }

    private void SetDefaultGreen(byte value)
    {
        defaultGreen = value;
    }

    private byte GetDefaultRed()
    {
        var self = this;
        return self.defaultRed;
    }

    private void SetDefaultRed(byte value)
    {
        defaultRed = value;
    }

    private IDecoder GetDecoder()
    {
        var self = this;
        return self.decoder;
    }

    private void SetDecoder(IDecoder value)
    {
        decoder = value;
    }

    /// <summary>
    /// Scores a header from 0 to 2: one point for being exactly 80 characters long and one for
    /// containing COLOR= in any letter case.
    /// </summary>
    public int VerifyFileHeader(string header)
    {
        int resultCount = 0;
        if (HasHeaderLength(header))
        {
            resultCount++;
        }

        if (HasColorKeyword(header))
        {
            resultCount++;
        }

        return resultCount;
    }

    /// <summary>
    /// True only when TryPrepareNext has read the facet count, the queue holds exactly that many
    /// entries and the stream is exactly 84 + count × 50 bytes long, e.g. 584 for 10 facets. Any
    /// trailing bytes make it false.
    /// </summary>
    public bool CheckResultCount(Queue<int> results)
    {
        if (results == null)
        {
            return false;
        }

        if (!IsHeaderRead())
        {
            return false;
        }

        if (results.Count != GetFacetCount())
        {
            return false;
        }

        return GetStreamLength() == GetHeaderSize() + GetFacetCountSize() +  GetFacetCount() * GetFacetSize();
    }

    public bool TryGetByPointer(int facetPosition, out TriangularFacet facet)
    {
        // Every exit path restores this saved position, so a lookup here does not disturb the
        // sequence that TryGetNext follows.
        var pointer = GetPosition();

        // TryPrepareNext is not called here, so the header and facet count need not have been
        // read; only the bounds check in TryReadFacet applies.
        SetPosition(facetPosition);

        if (!TryReadFacet(out byte[] facetData))
        {
            facet = null;
            SetPosition(pointer);
            return false;
        }

        if (!TryExtractNormal(facetData, out byte[][] normalData))
        {
            facet = null;
            SetPosition(pointer);
            return false;
        }

        NormalDataUnit normal;
        if (!TryParseNormal(normalData, out normal))
        {
            facet = null;
            SetPosition(pointer);
            return false;
        }

        if (!TryExtractVertices(facetData, out byte[][] verticesData))
        {
            facet = null;
            SetPosition(pointer);
            return false;
        }

        var vertices = new VertexDataUnit[GetVertexCount()];

        for (int i = 0; i < GetVertexCount(); i++)
        {
            if (!TryParseVertex(verticesData[i], out vertices[i]))
            {
                facet = null;
                SetPosition(pointer);
                return false;
            }
        }

        facet = new TriangularFacet
        {
            Normal = normal,
            Vertex1 = vertices[0],
            Vertex2 = vertices[1],
            Vertex3 = vertices[2]
        };

        if (!TryExtractColorData(facetData, out byte[] colorData))
        {
            facet = null;
            SetPosition(pointer);
            return false;
        }

        if (!TryParseColor(colorData, out ColorDataUnit color))
        {
            facet = null;
            SetPosition(pointer);
            return false;
        }

        facet.ColorData = color;

        SetPosition(pointer);

        // Records the requested offset, not the restored one.
        facet.PositionInImageStream = facetPosition;

        return true;
    }

    public void Init(IDecoder decoder, IBinaryTextParser parser)
    {

        SetPosition(GetHeaderSize() + GetFacetCountSize());
        SetDecoder(decoder);
        // The default colour is read before any facet, so records with bit 15 set pick it up. With
        // a null parser or no keyword, the defaults stay 0.
        ReadDefaultColor(parser);
    }

    public bool TryGetNext(out TriangularFacet facet)
    {
        // Saved before TryReadFacet advances the position, so it is the start offset of this
        // record.
        var pointer = GetPosition();

        if (!TryPrepareNext())
        {
            facet = null;
            return false;
        }

        // Once this read succeeds the position has moved on 50 bytes. If a later step fails, the
        // next call starts at the following record.
        if (!TryReadFacet(out byte[] facetData))
        {
            facet = null;
            return false;
        }

        if (!TryExtractNormal(facetData, out byte[][] normalData))
        {
            facet = null;
            return false;
        }

        if (!TryParseNormal(normalData, out NormalDataUnit normal))
        {
            facet = null;
            return false;
        }

        if (!TryExtractVertices(facetData, out byte[][] verticesData))
        {
            facet = null;
            return false;
        }

        var vertices = new VertexDataUnit[GetVertexCount()];

        for (int i = 0; i < GetVertexCount(); i++)
        {
            if (!TryParseVertex(verticesData[i], out vertices[i]))
            {
                facet = null;
                return false;
            }
        }

        facet = new TriangularFacet
        {
            Normal = normal,
            Vertex1 = vertices[0],
            Vertex2 = vertices[1],
            Vertex3 = vertices[2]
        };

        if (!TryExtractColorData(facetData, out byte[] colorData))
        {
            facet = null;
            return false;
        }

        if (!TryParseColor(colorData, out ColorDataUnit color))
        {
            facet = null;
            return false;
        }

        facet.ColorData = color;

        facet.PositionInImageStream = pointer;

        return true;
    }

    /// <summary>
    /// Disposes the decoder only when it derives from ZenviNor.DisposableObject; other decoder
    /// types are not disposed here.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        (GetDecoder() as ZenviNor.DisposableObject)?.Dispose();

        base.ReleaseManagedResources();
    }


    private void ReadDefaultColor(IBinaryTextParser parser)
    {
        if (GetDecoder() == null)
        {
            return;
        }
        if (GetDecoder().Read(0, GetHeaderSize(), out byte[] headerStlData) != GetHeaderSize())
        {
            return;
        }

        if (parser == null)
        {
            return;
        }
        if (!parser.TryDecode(headerStlData, out string headerString))
        {
            return;
        }

        // The index in the decoded string is used directly as a byte offset into the stream for
        // the channel reads below.
        int commentIndex = headerString.IndexOf(GetColorKeyword(), StringComparison.OrdinalIgnoreCase);

        if (commentIndex == -1)
        {
            return;
        }

        // Red, green and blue are the three bytes right after the keyword. A failed read returns
        // early and leaves that channel and the later ones at their current values.
        if (GetDecoder().Read(commentIndex + GetColorKeyword().Length, 1, out byte[] redChannel) != 1)
        {
            return;
        }
        // Scales 0 to 255 down to 0 to 31 with truncation: 255 gives 31, 128 gives 3968/255 = 15,
        // and anything under 9 gives 0.
        SetDefaultRed((byte)((redChannel[0] * 31) / 255));

        if (GetDecoder().Read(commentIndex + GetColorKeyword().Length + 1, 1, out byte[] greenChannel) != 1)
        {
            return;
        }
        SetDefaultGreen((byte)((greenChannel[0] * 31) / 255));

        if (GetDecoder().Read(commentIndex + GetColorKeyword().Length + 2, 1, out byte[] blueChannel) != 1)
        {
            return;
        }
        SetDefaultBlue((byte)((blueChannel[0] * 31) / 255));
    }

    private bool TryParseColor(byte[] data, out ColorDataUnit color)
    {
        if (data.Length != GetAttributeSize())
        {
            color = null;
            return false;
        }

        ushort stlUshort = BitConverter.ToUInt16(data, 0);

        // Example: 0x7C1F gives blue (0x7C00 >> 10) = 31, green 0, red 31 and valid bit 0, so the
        // facet keeps its own colour. Any value with 0x8000 set has bit 15 on, and the header
        // defaults replace all three channels.
        ushort blue = (ushort)(stlUshort & GetBlueMask());
        blue >>= GetBlueShift();
        ushort green = (ushort)(stlUshort & GetGreenMask());
        green >>= GetGreenShift();
        ushort red = (ushort)(stlUshort & GetRedMask());
        red >>= GetRedShift();
        ushort valid = (ushort)(stlUshort >> GetValidBitShift());

        // UseColor is set true in both cases, even when the default colour is all zeros.
        var result = new ColorDataUnit
        {
            UseColor = true,
            Blue = (byte)(valid == 1 ? GetDefaultBlue() : blue),
            Green = valid == 1 ? GetDefaultGreen() : (byte)green,
            Red = valid == 1 ? GetDefaultRed() : (byte)red,
        };

        color = result;

        return true;
    }

    private bool TryExtractColorData(byte[] facetData, out byte[] colorData)
    {
        // Needs at least 50 bytes; the attribute is copied from offset 12 + 36 = 48.
        if (facetData.Length < GetNormalComponentCount() * GetNormalComponentSize() + GetVertexCount() * GetVertexSize() + GetAttributeSize())
        {
            colorData = null;
            return false;
        }

        colorData = new byte[GetAttributeSize()];

        Array.Copy(facetData, GetNormalComponentCount() * GetNormalComponentSize() + GetVertexCount() * GetVertexSize(), colorData, 0, GetAttributeSize());

        return true;
    }

    private bool TryParseVertex(byte[] data, out VertexDataUnit result)
    {
        // Expects exactly 12 bytes, read as x, y and z floats at offsets 0, 4 and 8.
        if (data.Length != GetVertexSize())
        {
            result = null;
            return false;
        }

        var vertexParts = new byte[GetCoordinateCount()][];

        for (int i = 0; i < GetCoordinateCount(); i++)
        {
            var vertexPart = new byte[GetCoordinateSize()];

            Array.Copy(data, i * GetCoordinateSize(), vertexPart, 0, GetCoordinateSize());

            vertexParts[i] = vertexPart;
        }

        var vertex = new VertexDataUnit
        (
            BitConverter.ToSingle(vertexParts[0], 0),
            BitConverter.ToSingle(vertexParts[1], 0),
            BitConverter.ToSingle(vertexParts[2], 0)
        );

        result = vertex;

        return true;
    }

    private bool TryExtractVertices(byte[] facetData, out byte[][] verticesData)
    {
        // Needs at least 48 bytes; vertex i is copied from 12 + i × 12, which gives offsets 12, 24
        // and 36.
        if (facetData.Length < GetNormalComponentCount() * GetNormalComponentSize() + GetVertexCount() * GetVertexSize())
        {
            verticesData = null;
            return false;
        }

        verticesData = new byte[GetVertexCount()][];

        for (int i = 0; i < GetVertexCount(); i++)
        {
            var vertexData = new byte[GetVertexSize()];

            Array.Copy(facetData, GetNormalComponentCount() * GetNormalComponentSize() + i * GetVertexSize(), vertexData, 0, GetVertexSize());

            verticesData[i] = vertexData;

        }

        return true;
    }

    private bool TryParseNormal(byte[][] normalData, out NormalDataUnit result)
    {
        // Only the number of slices is checked; each slice is read as a float from its first 4
        // bytes.
        if (normalData.Length != GetNormalComponentCount())
        {
            result = null;
            return false;
        }

        var normal = new NormalDataUnit
        (
            BitConverter.ToSingle(normalData[0], 0),
            BitConverter.ToSingle(normalData[1], 0),
            BitConverter.ToSingle(normalData[2], 0)
        );

        result = normal;

        return true;
    }

    private bool TryExtractNormal(byte[] facetData, out byte[][] normalData)
    {
        if (facetData.Length < GetNormalComponentSize() * GetNormalComponentSize())
        {
            normalData = null;
            return false;
        }

        // Slices the record's first 12 bytes into three 4-byte components at offsets 0, 4 and 8.
        normalData = new byte[GetNormalComponentCount()][];

        for (int i = 0; i < GetNormalComponentCount(); i++)
        {
            var normalPart = new byte[GetNormalComponentSize()];
            Array.Copy(facetData, i * GetNormalComponentSize(), normalPart, 0, GetNormalComponentSize());

            normalData[i] = normalPart;
        }


        return true;
    }

    private bool TryPrepareNext()
    {
        // The facet count is read only once, from bytes 80 to 83, on the first call.
        if (!IsHeaderRead())
        {
            if (GetDecoder() == null)
            {
                return false;
            }

            if (GetDecoder().Read(GetHeaderSize(), GetFacetCountSize(), out byte[] facetsQuantityData) != GetFacetCountSize())
            {
                return false;
            }
            SetFacetCount(BitConverter.ToInt32(facetsQuantityData, 0));

            SetHeaderRead(true);
        }

        if (GetStreamLength() == 0)
        {
            if (GetDecoder() == null)
            {
                return false;
            }
            if (!GetDecoder().TryReadLength(out long length))
            {
                return false;
            }

            SetStreamLength(length);
        }

        // Accepts a stream from 84 + n × 50 up to 84 + (n + 1) × 50 bytes. With n = 2 that is 184
        // to 234, so at most one record's worth of extra bytes is tolerated. The long cast keeps a
        // large count from overflowing int.
        if (GetStreamLength() < GetHeaderSize() + GetFacetCountSize() + (long)GetFacetCount() * GetFacetSize())
        {
            return false;
        }

        if (GetStreamLength() > GetHeaderSize() + GetFacetCountSize() + ((long)GetFacetCount() + 1) * GetFacetSize())
        {
            return false;
        }

        return true;
    }

    private bool HasHeaderLength(string header)
    {
        return header.Length == GetHeaderSize();
    }

    private bool HasColorKeyword(string header)
    {
        return header.IndexOf(GetColorKeyword(), StringComparison.OrdinalIgnoreCase) != -1;
    }

    private bool TryReadFacet(out byte[] facetData)
    {
        if (GetDecoder() == null)
        {
            facetData = null;
            return false;
        }

        if (GetStreamLength() == 0)
        {
            if (!GetDecoder().TryReadLength(out long length))
            {
                facetData = null;
                return false;
            }

            SetStreamLength(length);
        }

        // Refuses a record that would run past the end of the stream. With a 184-byte stream,
        // position 134 passes (134 + 50 = 184) but 135 does not.
        if (GetPosition() + GetFacetSize() > GetStreamLength())
        {
            facetData = null;
            return false;
        }

        if (GetDecoder().Read(GetPosition(), GetFacetSize(), out byte[] stlData) != GetFacetSize())
        {
            facetData = null;
            return false;
        }
        facetData = stlData;

        // Advances only after a full 50-byte read.
        SetPosition(GetPosition() + GetFacetSize());

        return true;
    }
}
