using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Stl.StlObjects;

/// <summary>
/// Serializes an STL 3D model to a stream. All values are in little endian format
/// http://en.wikipedia.org/wiki/STL_(file_format)#Binary_STL
/// </summary>
internal sealed class StlBinaryWriter : IStlFormatReader
{
    private readonly BinaryWriter m_binaryWriter;
    private uint m_numFacets;
    private ushort m_attributeByteCount;

    /// <summary>
    /// Uses the input stream for serialization of triangular facets
    /// </summary>
    /// <param name="stream">The stream to serialize to.</param>
    public StlBinaryWriter(Stream stream)
    {
        this.m_binaryWriter = new BinaryWriter(stream);
    }

    /// <summary>
    /// Writes an 80 byte header followed by the facet count
    /// </summary>
    private void WriteHeader()
    {
        // A header longer than 80 bytes is cut at 80; a shorter one is padded with zeros.
        byte[] header = System.Text.Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923434592));

        //Make buffer of 80 bytes and initialize with zero
        var buffer = new byte[80];

        // Copy header
        Array.Copy(header, buffer, Math.Min(header.Length, buffer.Length));

        // Write header
        this.m_binaryWriter.Write(buffer);

        //Write 4-byte count of the number of facets:
        this.m_binaryWriter.Write(this.m_numFacets);
    }

    private void WriteFacet(TriangularFacet facet)
    {
        // Write normal:
        WriteVector3D(facet.Normal.I, facet.Normal.J, facet.Normal.K);

        // Write vertex 1:
        WriteVector3D(facet.Vertex1.X, facet.Vertex1.Y, facet.Vertex1.Z);

        // Write vertex 2:
        WriteVector3D(facet.Vertex2.X, facet.Vertex2.Y, facet.Vertex2.Z);

        // Write vertex 3:
        WriteVector3D(facet.Vertex3.X, facet.Vertex3.Y, facet.Vertex3.Z);

        // Write byte count:
        this.m_binaryWriter.Write(this.m_attributeByteCount);
    }

    private void WriteVector3D(float x, float y, float z)
    {
        this.m_binaryWriter.Write(x);
        this.m_binaryWriter.Write(y);
        this.m_binaryWriter.Write(z);
    }

    public void WriteFacets(ICollection<TriangularFacet> facets)
    {
        // A collection of 0 facets still gives a valid 84-byte file.
        this.m_numFacets = (uint)facets.Count;

        this.WriteHeader();

        foreach (TriangularFacet facet in facets)
        {
            this.WriteFacet(facet);
        }
    }
}
