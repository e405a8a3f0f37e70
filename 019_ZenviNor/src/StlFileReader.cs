using System;
using System.Collections.Generic;
using System.IO;

using ZenviNor.FileFormats.Stl.StlObjects;
using ZenviNor.FileFormats.Cad.CadConsts;

/// <summary>
/// Class representing an entity using which 
/// export to the file can be done
/// </summary>
internal sealed class StlFileReader : ICloseable
{
    /// <summary>
    /// The writer is chosen once in the constructor from the format and is never replaced
    /// afterwards.
    /// </summary>
    private IStlFormatReader m_writer;
    private List<TriangularFacet> m_triangularFacets;
    /// <summary>
    /// Initializes a new instance of the <see cref="StlFileReader"/> class.
    /// </summary>
    /// <param name="output">The output stream.</param>
    /// <param name="triangularFacets">List of <see cref="TriangularFacet"/>.</param>
    /// <param name="format">The CAD file format.</param>
    /// <exception cref="ArgumentNullException">
    /// output is null
    /// or
    /// triangularFacets is null
    /// </exception>
    public StlFileReader(Stream output, List<TriangularFacet> triangularFacets, CadFileFormat format)
    {
        if (output == null)
            throw new ArgumentNullException("output");
        if (triangularFacets == null)
            throw new ArgumentNullException("triangularFacets");
        m_triangularFacets = triangularFacets;
        // Only CadFileFormat.Ascii selects the text writer. Every other format value gets the
        // binary writer.
        if (format == CadFileFormat.Ascii)
        {
            m_writer = new StlAsciiWriter(output);
            return;
        }
        m_writer = new StlBinaryWriter(output);
    }

    /// <summary>
    /// Exports to stream or file
    /// </summary>
    public void Close()
    {
        // Nothing is written before Close. The list is held by reference, so facets added to it
        // before Close are written too.
        m_writer.WriteFacets(m_triangularFacets);
    }
}
