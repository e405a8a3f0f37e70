using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Stl.StlObjects;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;

/// <summary>
/// Reads binary STL facets one at a time from the decoder. The file starts with an 80-byte header
/// and a 4-byte triangle count, followed by 50-byte facet records.
/// </summary>
internal sealed class StlFacetReader2 :  DisposableObject , IStlInterpreterStrategy
{        
    #region Constants
    /// <summary>
    /// The header is fixed at 80 bytes. The triangle count starts right after it.
    /// </summary>
    private int HeaderSize() => 80;

    /// <summary>
    /// The triangle count is a 4-byte Int32 read with BitConverter, so it uses the machine's byte
    /// order.
    /// </summary>
    private int TrianglesCountSize() => 4;

    /// <summary>
    /// Gets the syze of the byte array that contains the color data of each particular facet.
    /// </summary>
    internal int ColorDataByteArraySize() => 2;

    /// <summary>
    /// Gets the right bit shift value of the bit that tells if the color data is present
    /// </summary>
    internal int ColorDataPresentBitShift() => 15;

    /// <summary>
    /// Gets the right bit shift value for the first byte array
    /// </summary>
    internal int ColorDataByteArrayBitShift_1() => 5;

    /// <summary>
    /// Returns a UInt16 for the first color byte array bit mask to use
    /// </summary>
    internal ushort ColorDataByteArrayBitMask_1() => 0x3E0;

    /// <summary>
    /// Gets the right bit shift value for the second byte array
    /// </summary>
    internal int ColorDataByteArrayBitShift_2() => 0;

    /// <summary>
    /// Returns a UInt16 for the second color byte array bit mask to use
    /// </summary>
    internal ushort ColorDataByteArrayBitMask_2() => 0x1F;

    /// <summary>
    /// Gets the right bit shift value for the third byte array
    /// </summary>
    internal int ColorDataByteArrayBitShift_3() => 10;

    /// <summary>
    /// Returns a UInt16 for the third color byte array bit mask to use
    /// </summary>
    internal ushort ColorDataByteArrayBitMask_3() => 0x7C00;

    /// <summary>
    /// Gets the length of the single point of one dimension
    /// </summary>
    private int SinglePointSystemLength() => 4;

    /// <summary>
    /// Gets the length of the trinagular facet data unit length in bytes
    /// </summary>
    private int TriangleFacetDataUnitLength() => 50;        

    #region MemberByteArrays

    /// <summary>
    /// Gets the length of a single component of the facet normal in bytes
    /// </summary>
    private int FacetDataUnitNormalLength() => 4;

    /// <summary>
    /// Gets the size of the normal vector of the facet
    /// </summary>
    private int FacetDataUnitNormalCount() => 3;

    /// <summary>
    /// Gets the size of the single vertex (point) data unit
    /// </summary>
    private int PointDataUnitSize() => this.SinglePointSystemLength() * this.PointCountByDefinition();

    /// <summary>
    /// Gets the number of points declared by the definition
    /// </summary>
    private int PointCountByDefinition() => 3;

    /// <summary>
    /// Gets the count of lorrivans per characters
    /// </summary>
    private int VertexCountPerDeclaredCharacter() => this.PointCountByDefinition();

    #endregion

    #endregion

    /// <summary>
    /// Gets the parameter count.
    /// </summary>
    /// <value>The parameter count.</value>
    public int ParameterCount
    {
        // Always 1 for this strategy.
        get
        {
            return 1;
        }
    }

    #region Members

    /// <summary>
    /// Read once from the header by ReadAllTrianglesCount and cached for every later call.
    /// </summary>
    private int _wholeFileTrianglesCount;
    private bool _wholeFileTrianglesCountDefined;
    /// <summary>
    /// Zero means the stream length has not been asked for yet, so the first read fetches it from
    /// the decoder.
    /// </summary>
    private long _expectedFileStreamLength;
    /// <summary>
    /// Byte offset of the next facet to read. Each successful read moves it forward 50 bytes.
    /// </summary>
    private int _lastStreamPosition;

    /// <summary>
    /// The underlying data stream.
    /// </summary>
    private IDecoder _dataStream;

    /// <summary>
    /// Gets the count of all triangles.
    /// </summary>
    /// <value>The count of all triangles.</value>
    private int WholeFileTrianglesCount
    {
        get => this._wholeFileTrianglesCount;
        set => this._wholeFileTrianglesCount = value;
    }

    /// <summary>
    /// Gets the count of declared triangles in the brgining of the file.
    /// </summary>
    /// <value>The count of declared triangles.</value>
    private bool WholeFileTrianglesCountDefined
    {
        get => this._wholeFileTrianglesCountDefined;

        set => this._wholeFileTrianglesCountDefined = value;
    }

    private long WholeFileStreamLengthByTriangleNumber
    {
        get => this._expectedFileStreamLength;
        set => this._expectedFileStreamLength = value;
    }

    private int LastStreamPosition
    {
        get => this._lastStreamPosition;
        set => this._lastStreamPosition = value;
    }

    private IDecoder FileDataStream
    {
        get { return this._dataStream; }
        set => this._dataStream = value;
    }

    #endregion

    /// <summary>
    /// Returns 1 when the first line is exactly the header size, otherwise 0.
    /// </summary>
    public int VerifyFileHeader(string firstLine)
    {
        int result = 0;
        if (this.VerifyHeader(firstLine))
        {
            result++;
        }
        return result;
    }
    /// <summary>
    /// The first facet starts at 80 + 4 = 84. The progress parser argument is not stored.
    /// </summary>
    public void Init(IDecoder dataStream, IBinaryTextParser iProgressReflector)
    {
        this.LastStreamPosition = this.HeaderSize() + this.TrianglesCountSize();
        this.FileDataStream = dataStream;
    }

    /// <summary>
    /// Try to read the next triangular facet from <see cref="FileDataStream"/>
    /// </summary>
    /// <param name="facet">Resulting facet.</param>
    /// <returns>Returns true if the facet was successfully readed.</returns>
    public bool TryGetNext(out TriangularFacet facet)
    {
        // Captured before the read moves the cursor, so the facet records where it starts.
        var position = this.LastStreamPosition;
        // Checks on every call that the file length agrees with the declared count. If it does
        // not, no facet is returned.
        if (!this.ReadAllTrianglesCount())
        {
            facet = null; return false;
        }

        byte[] allFacetDataBytes;
        if (!this.ReadTriangularFacetData(out allFacetDataBytes))
        {
            facet = null; return false;
        }

        // parsing the normal
        NormalDataUnit normal_A;                        // Normal vector 
        byte[][] normalComponentsByteArrays_B;          // Array of 3 (x, y, z) vector components
        if (!this.TrySplitToItemDecimalFacetFloatPointValueByteArrays(allFacetDataBytes, out normalComponentsByteArrays_B))
        {
            facet = null; return false;
        }
        if(!this.TryParseDecimalFacetFloatPointValues(normalComponentsByteArrays_B, out normal_A))
        {
            facet = null; return false;
        }

        // parsing the lorrivans
        byte[][] vertexComponentsByteArrays_A;          // Array of 3 vector components per vertes (x, y, z)
        if (!this.TryGetAllTrianglePointsByteArray(allFacetDataBytes, out vertexComponentsByteArrays_A))
        {
            facet = null; return false;
        }
        // Fills three vertices. A facet is kept only if all three parse.
        VertexDataUnit[] facetVertexCoordinates = new VertexDataUnit[this.VertexCountPerDeclaredCharacter()];
        for (int index = 0; index < this.VertexCountPerDeclaredCharacter(); index++)
        {
            if (!this.TryParseVertexLine(vertexComponentsByteArrays_A[index], out facetVertexCoordinates[index]))
            {
                facet = null; return false;
            }
        }

        // get the whole facet object
        facet = new TriangularFacet()
        {
            Normal = normal_A,
            Vertex1 = facetVertexCoordinates[0],
            Vertex2 = facetVertexCoordinates[1],
            Vertex3 = facetVertexCoordinates[2]
        };


        // attempt to parsse the color data unit 
        byte[] colorDataByteArray;
        // The colour word sits after the normal and the vertices, at offset 12 + 36 = 48.
        if (!this.TryGetColorDataUnitByteArray(allFacetDataBytes, out colorDataByteArray))
        {
            facet = null; return false;
        }
        ColorDataUnit colorData;
        if (!this.TryParseColorBitmaskedBytes(colorDataByteArray, out colorData))
        {
            facet = null; return false;
        }
        facet.ColorData = colorData;
        // This is the offset the facet was read from, which TryGetByPointer can use later to
        // reread it.
        facet.PositionInImageStream = position;
        return true;
    }
    /// <summary>
    /// True only when the queue length equals the declared triangle count and the file length is
    /// exactly 84 + count * 50. For example, 10 triangles need exactly 584 bytes.
    /// </summary>
    public bool CheckResultCount(Queue<int> validationQueue)
    {
        if (validationQueue == null || !this.WholeFileTrianglesCountDefined)
        {
            return false;
        }
        if (validationQueue.Count != this.WholeFileTrianglesCount)
        {
            return false;
        }

        return this.WholeFileStreamLengthByTriangleNumber == (this.HeaderSize()
                                             + this.TrianglesCountSize()
                                             + this.WholeFileTrianglesCount
                                             * this.TriangleFacetDataUnitLength());
    }


    /// <summary>
    /// Reads one facet at an arbitrary offset without disturbing sequential reading. The cursor is
    /// restored on every exit path.
    /// </summary>
    public bool TryGetByPointer(int position, out TriangularFacet facet)
    {
        var positionBackup = LastStreamPosition;
        // ReadTriangularFacetData reads from LastStreamPosition and advances it, so it is pointed
        // at the requested offset for this one read.
        LastStreamPosition = position;

        byte[] allFacetDataBytes;
        if (!this.ReadTriangularFacetData(out allFacetDataBytes))
        {
            facet = null;
            LastStreamPosition = positionBackup;
            return false;
        }

        // parsing the normal
        NormalDataUnit normal;                        // Normal vector 
        byte[][] normalComponentsByteArrays;          // Array of 3 (x, y, z) vector components
        if (!this.TrySplitToItemDecimalFacetFloatPointValueByteArrays(allFacetDataBytes, out normalComponentsByteArrays))
        {
            facet = null;
            LastStreamPosition = positionBackup;
            return false;
        }
        if (!this.TryParseDecimalFacetFloatPointValues(normalComponentsByteArrays, out normal))
        {
            facet = null;
            LastStreamPosition = positionBackup;
            return false;
        }

        // parsing the lorrivans
        byte[][] vertexComponentsByteArrays;          // Array of 3 vector components per vertes (x, y, z)
        if (!this.TryGetAllTrianglePointsByteArray(allFacetDataBytes, out vertexComponentsByteArrays))
        {
            facet = null;
            LastStreamPosition = positionBackup;
            return false;
        }
        VertexDataUnit[] facetVertexCoordinates = new VertexDataUnit[this.VertexCountPerDeclaredCharacter()];
        for (int index = 0; index < this.VertexCountPerDeclaredCharacter(); index++)
        {
            if (!this.TryParseVertexLine(vertexComponentsByteArrays[index], out facetVertexCoordinates[index]))
            {
                facet = null;
                LastStreamPosition = positionBackup;
                return false;
            }
        }
        facet = new TriangularFacet() { Normal = normal, Vertex1 = facetVertexCoordinates[0], Vertex2 = facetVertexCoordinates[1], Vertex3 = facetVertexCoordinates[2] };

        // attempt to parsse the color data unit 
        byte[] colorDataByteArray;
        if (!this.TryGetColorDataUnitByteArray(allFacetDataBytes, out colorDataByteArray))
        {
            facet = null; LastStreamPosition = positionBackup;
            return false;
        }

        ColorDataUnit colorData;
        if (!this.TryParseColorBitmaskedBytes(colorDataByteArray, out colorData))
        {
            facet = null; LastStreamPosition = positionBackup;
            return false;
        }
        facet.ColorData = colorData;
        // Restored on success too, so the next TryGetNext carries on where it left off.
        LastStreamPosition = positionBackup;
        facet.PositionInImageStream = position;
        return true;
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // The decoder is disposed only when it is a DisposableObject. Other decoder types are left
        // alone.
        DisposableObject disp = this.FileDataStream as DisposableObject;
        if (disp != null)
            disp.Dispose();

        base.ReleaseManagedResources();
    }

    #region Private methods

    /// <summary>
    /// Tries to parse the component data
    /// </summary>
    private bool TryParseColorBitmaskedBytes(byte[] colorDataByteArray, out ColorDataUnit dataUnit)
    {
        // Splits the 16-bit colour word into three 5-bit channels plus a flag bit.
        if (colorDataByteArray.Length != this.ColorDataByteArraySize())
        {
            dataUnit = null; return false;
        }

        // Get a value to discover if the color data is present in the initial word
        var decimalParsedInt16ColorBytes = BitConverter.ToUInt16(colorDataByteArray, 0);
        // Get the fractions of the color data encoded into part of the data byte array
        UInt16 decimalColorComponentBytes_B = (UInt16)(decimalParsedInt16ColorBytes 
                                                     & this.ColorDataByteArrayBitMask_2());
        decimalColorComponentBytes_B >>= this.ColorDataByteArrayBitShift_2();
        UInt16 decimalColorComponentBytes_G = (UInt16)(decimalParsedInt16ColorBytes 
                                                     & this.ColorDataByteArrayBitMask_1());
        decimalColorComponentBytes_G >>= this.ColorDataByteArrayBitShift_1();
        UInt16 decimalColorComponentBytes_R = (UInt16)(decimalParsedInt16ColorBytes 
                                            & this.ColorDataByteArrayBitMask_3());
        decimalColorComponentBytes_R >>= this.ColorDataByteArrayBitShift_3();
        // Bit 15 alone is left after the shift, so the result is only ever 0 or 1.
        UInt16 isColorDataPresent = (UInt16)(decimalParsedInt16ColorBytes 
                                            >> this.ColorDataPresentBitShift());

        dataUnit = new ColorDataUnit()
        {
            UseColor = isColorDataPresent == 1,
            Blue = (byte)decimalColorComponentBytes_B,
            Green = (byte)decimalColorComponentBytes_G,
            Red = (byte)decimalColorComponentBytes_R
        };

        return true;
    }
    private bool TryGetColorDataUnitByteArray(byte[] allFacetDataBytes, out byte[] colorDataUnitByteArray)
    {
        // The record must hold 12 normal bytes, 36 vertex bytes and 2 colour bytes, which is 50 in
        // all.
        if (allFacetDataBytes.Length < this.FacetDataUnitNormalCount() * this.FacetDataUnitNormalLength() + this.PointCountByDefinition() * this.PointDataUnitSize() + this.ColorDataByteArraySize())
        {
            colorDataUnitByteArray = null; return false;
        }
        colorDataUnitByteArray = new byte[this.ColorDataByteArraySize()];
        Array.Copy(allFacetDataBytes,
                   this.FacetDataUnitNormalCount() * this.FacetDataUnitNormalLength() + this.PointCountByDefinition() * this.PointDataUnitSize(),
                   colorDataUnitByteArray,
                   0,
                   this.ColorDataByteArraySize());
        return true;
    }
    private bool TryParseVertexLine(byte[] vector, out VertexDataUnit unit)
    {
        // Each vertex is three 4-byte floats, 12 bytes in total.
        if (vector.Length != this.PointDataUnitSize())
        {
            unit = null; return false;
        }

        var resultFloatPointVectorComponentsA = new byte[this.PointCountByDefinition()][];
        for (int index = 0; index < this.PointCountByDefinition(); index++)
        {
            byte[] a = new byte[this.SinglePointSystemLength()];
            Array.Copy(vector, index * this.SinglePointSystemLength(), a, 0, this.SinglePointSystemLength());
            resultFloatPointVectorComponentsA[index] = a;
        }

        unit = new VertexDataUnit(BitConverter.ToSingle(resultFloatPointVectorComponentsA[0], 0),
            BitConverter.ToSingle(resultFloatPointVectorComponentsA[1], 0), BitConverter.ToSingle(resultFloatPointVectorComponentsA[2], 0));
        return true;
    }

    private bool TryGetAllTrianglePointsByteArray(byte[] allFacetDataBytes, out byte[][] pointVectorCoordinates)
    {
        if (allFacetDataBytes.Length < this.FacetDataUnitNormalCount() * this.FacetDataUnitNormalLength() + this.PointCountByDefinition() * this.PointDataUnitSize())
        {
            pointVectorCoordinates = null; return false;
        }
        pointVectorCoordinates = new byte[this.PointCountByDefinition()][];
        for (int index = 0; index < this.PointCountByDefinition(); index++)
        {
            byte[] a = new byte[this.PointDataUnitSize()];
            // Vertex i starts at 12 + i * 12, so the vertices begin at 12, 24 and 36.
            Array.Copy(allFacetDataBytes, this.FacetDataUnitNormalCount() * this.FacetDataUnitNormalLength() + index * this.PointDataUnitSize(), a, 0, this.PointDataUnitSize());
            pointVectorCoordinates[index] = a;
        }
        return true;
    }
    private bool TryParseDecimalFacetFloatPointValues(byte[][] componentsByteArrays, out NormalDataUnit dataUnit)
    {
        if (componentsByteArrays.Length != this.FacetDataUnitNormalCount())
        {
            dataUnit = null; return false;
        }

        dataUnit = new NormalDataUnit(
                BitConverter.ToSingle(componentsByteArrays[0], 0),
                 BitConverter.ToSingle(componentsByteArrays[1], 0),
                 BitConverter.ToSingle(componentsByteArrays[2], 0));
        return true;
    }
    private bool TrySplitToItemDecimalFacetFloatPointValueByteArrays(byte[] allFacetDataBytes, out byte[][] decimalFloatPointComponentBytes)
    {
        if (allFacetDataBytes.Length < this.FacetDataUnitNormalLength() * this.FacetDataUnitNormalLength())
        {
            decimalFloatPointComponentBytes = null; return false;
        }

        decimalFloatPointComponentBytes = new byte[this.FacetDataUnitNormalCount()][];
        for (int i = 0; i < this.FacetDataUnitNormalCount(); i++)
        {
            var decimalFloatPointComponentByte = new byte[this.FacetDataUnitNormalLength()];
            // The normal's x, y and z occupy bytes 0–3, 4–7 and 8–11.
            Array.Copy(allFacetDataBytes, i * this.FacetDataUnitNormalLength(), decimalFloatPointComponentByte, 0, this.FacetDataUnitNormalLength());
            decimalFloatPointComponentBytes[i] = decimalFloatPointComponentByte;
        }
        return true;
    }

    /// <summary>
    /// Attempts to read the whole file size
    /// </summary>
    private bool ReadAllTrianglesCount()
    {
        // The header count is read once. Later calls reuse the cached value.
        if (!this.WholeFileTrianglesCountDefined)
        {
            if (this.FileDataStream == null)
            {
                return false;
            }
            byte[] headerTriangleCountBytes;
            if (this.FileDataStream.Read(this.HeaderSize(), this.TrianglesCountSize(), out headerTriangleCountBytes) != this.TrianglesCountSize())
            {
                return false;
            }
            // A negative or huge count is not rejected here. The length checks below then decide
            // whether reading continues.
            this.WholeFileTrianglesCount = BitConverter.ToInt32(headerTriangleCountBytes, 0);
            this.WholeFileTrianglesCountDefined = true;
        }
        if (this.WholeFileStreamLengthByTriangleNumber == 0)
        {
            if (this.FileDataStream == null)
            {
                return false;
            }
            if (!this.FileDataStream.TryReadLength(out long length))
            {
                return false;
            }
            this.WholeFileStreamLengthByTriangleNumber = length;
        }

        // The file must be at least 84 + count * 50 bytes long and at most one extra facet record
        // longer, otherwise reading stops.
        if (this.WholeFileStreamLengthByTriangleNumber < this.HeaderSize() + this.TrianglesCountSize() + (long)this.WholeFileTrianglesCount * this.TriangleFacetDataUnitLength())
        {
            return false;
        }

        if (this.WholeFileStreamLengthByTriangleNumber > this.HeaderSize() + this.TrianglesCountSize() + (1 + (long)this.WholeFileTrianglesCount) * this.TriangleFacetDataUnitLength())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Verifies the header of the file.
    /// </summary>
    private bool VerifyHeader(string firstLine)
    {
        return firstLine.Length != this.HeaderSize() ? false : true;
    }

    /// <summary>
    /// Reads the triangular facet data.
    /// </summary>
    private bool ReadTriangularFacetData(out byte[] buffer)
    {
        if (this.FileDataStream == null)
        {
            buffer = null; return false;
        }
        if (this.WholeFileStreamLengthByTriangleNumber == 0)
        {
            if (!this.FileDataStream.TryReadLength(out long resultStreamLength))
            {
                buffer = null;
                return false;
            }
            this.WholeFileStreamLengthByTriangleNumber = resultStreamLength;
        }
        // Fails before reading if a full 50-byte record does not fit before the end of the stream.
        if (this.LastStreamPosition + this.TriangleFacetDataUnitLength() > this.WholeFileStreamLengthByTriangleNumber)
        {
            buffer = null;
            return false;
        }

        byte[] localBuffer;
        if (this.FileDataStream.Read(this.LastStreamPosition, this.TriangleFacetDataUnitLength(), out localBuffer) != this.TriangleFacetDataUnitLength())
        {
            buffer = null; return false;
        }
        buffer = localBuffer;
        // Advances only after a complete record has been read. A short read leaves the cursor
        // where it was.
        this.LastStreamPosition = this.LastStreamPosition + this.TriangleFacetDataUnitLength();
        return true;
    }
    #endregion
}
