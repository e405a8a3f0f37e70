using System.IO;

/// <summary>
/// Writes the raw data of a grid and guides resource.
/// </summary>
internal class GridAndGuidesSerializer : ValueSerializer
{
    /// <summary>
    /// Write data to stream
    /// </summary>
    /// <param name="layerResource">Resource to write</param>
    /// <param name="stream">Target stream</param>
    internal override bool WriteDataToStream(RecordBase4 layerResource, Stream stream)
    {
        GridAndGuidesResource gridAndGuidesResource = (GridAndGuidesResource)(object)layerResource;
        // A null Data writes nothing, yet the method still reports success.
        if (gridAndGuidesResource.Data != null)
        {
            // The writer is not disposed, so the caller's stream stays open.
            new BinaryWriter(stream).Write(gridAndGuidesResource.Data);
        }

        return true;
    }
}
