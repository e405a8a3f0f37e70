/*
 * Writes triangle facets as ASCII text lines to a stream through an ASCII StreamWriter.
 * WriteFacets places all facets between a start line and an end line. Each facet gives a normal
 * line, an opening line, three vertex lines and two closing lines. Each line is flushed as soon as
 * it is written, the line counter goes up by one and the line offset is reset to zero.
 */
using System.Globalization;
using System.IO;
using ZenviNor.FileFormats.Stl.StlObjects;

sealed class StlAsciiWriter :
    IStlFormatReader
{
    /// <summary>
    /// Counts the lines written so far. It starts at zero and goes up by one on each WriteLine3 or
    /// WriteEmptyLine call.
    /// </summary>
    private long lineNumber;
    private long lineOffset;
    private StreamWriter writer;
    private int indentLevel;

    public StlAsciiWriter(Stream stream)
    {
        // With ASCII encoding, any character outside ASCII is written as '?'.
        SetWriter(new StreamWriter(stream, System.Text.Encoding.ASCII));
    }

    public long GetLineNumber()
    {
        return lineNumber;
    }

    private void SetLineNumber(long value)
    {
        lineNumber = value;
    }

    public long GetLineOffset()
    {
        return lineOffset;
    }

    private void SetLineOffset(long value)
    {
        lineOffset = value;
    }

    private StreamWriter GetWriter()
    {
        return writer;
    }

    private void SetWriter(StreamWriter value)
    {
        writer = value;
    }

    public int GetIndentLevel()
    {
        return indentLevel;
    }

    private void SetIndentLevel(int value)
    {
        indentLevel = value;
    }

    private void WriteSolidStart()
    {
        WriteLine3(ResourceStrings2.GetString(-923434849));
    }

    private void WriteSolidEnd()
    {
        WriteLine3(ResourceStrings2.GetString(-923434943));
    }

    private void WriteVertex(VertexDataUnit vertex)
    {
        // The invariant culture keeps the decimal separator independent of the machine locale, and
        // all three coordinates use the same format string.
        WriteLine3(string.Concat(
            ResourceStrings2.GetString(-923434960),
            vertex.X.ToString(ResourceStrings2.GetString(-923320014), CultureInfo.InvariantCulture),
            ResourceStrings2.GetString(-923434999),
            vertex.Y.ToString(ResourceStrings2.GetString(-923320014), CultureInfo.InvariantCulture),
            ResourceStrings2.GetString(-923434999),
            vertex.Z.ToString(ResourceStrings2.GetString(-923320014), CultureInfo.InvariantCulture)));
    }

    private void WriteFacet(TriangularFacet facet)
    {
        // The normal's components are formatted the same way as the vertex coordinates, with the
        // same separator string between them.
        WriteLine3(string.Concat(
            ResourceStrings2.GetString(-923434977),
            facet.Normal.GetX().ToString(ResourceStrings2.GetString(-923320014), CultureInfo.InvariantCulture),
            ResourceStrings2.GetString(-923434999),
            facet.Normal.GetY().ToString(ResourceStrings2.GetString(-923320014), CultureInfo.InvariantCulture),
            ResourceStrings2.GetString(-923434999),
            facet.Normal.GetZ().ToString(ResourceStrings2.GetString(-923320014), CultureInfo.InvariantCulture)));

        WriteLine3(ResourceStrings2.GetString(-923434520));
        WriteVertex(facet.Vertex1);
        WriteVertex(facet.Vertex2);
        WriteVertex(facet.Vertex3);
        WriteLine3(ResourceStrings2.GetString(-923434557));
        WriteLine3(ResourceStrings2.GetString(-923434543));
    }

    /// <summary>
    /// The collection is enumerated once, and an empty collection still produces the start and end
    /// lines.
    /// </summary>
    public void WriteFacets(System.Collections.Generic.ICollection<TriangularFacet> facets)
    {
        WriteSolidStart();
        foreach (var facet in facets)
        {
            WriteFacet(facet);
        }
        WriteSolidEnd();
    }

    public void WriteEmptyLine()
    {
        GetWriter().WriteLine();
        GetWriter().Flush();
        SetLineOffset(0);
        long current = GetLineNumber();
        SetLineNumber(current + 1);
    }

    public void WriteLine3(string text)
    {
        // Flushing after every line pushes each complete line to the underlying stream right away.
        GetWriter().WriteLine(text);
        GetWriter().Flush();
        SetLineOffset(0);
        long current = GetLineNumber();
        SetLineNumber(current + 1);
    }
}
