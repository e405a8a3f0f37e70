using System.IO;

using SelneNo.FileFormats.Emf.Emf.Objects;

/// <summary>
/// EmfTriVertex
/// </summary>
internal sealed class TriVertexReader
{
    /// <summary>
    /// EmfTriVertex
    /// </summary>
    public TriVertexReader()
    {
    }

    /// <summary>
    /// Reads the 3 vertex from the specified stream.
    /// </summary>
    /// <param name="reader">The reader to read from.</param>
    /// <returns>The EmfTriVertex.</returns>
    public static EmfTriVertex Read(BinaryReader reader)
    {
        return new EmfTriVertex
        {
            X = reader.ReadInt32(), 
            Y = reader.ReadInt32(), 
            Red = reader.ReadInt16(), 
            Green = reader.ReadInt16(), 
            Blue = reader.ReadInt16(), 
            Alpha = reader.ReadInt16()
        };
    }
}
