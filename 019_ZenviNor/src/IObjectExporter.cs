using System.Collections;

/// <summary>
/// Writes objects through an offset table writer.
/// </summary>
internal interface IObjectExporter
{
    /// <summary>
    /// Writes the objects.
    /// </summary>
    /// <param name="writer">The offset table writer.</param>
    /// <param name="objects">The objects.</param>
    /// <param name="offsets">The offsets.</param>
    [Portable(true)]
    void Export(OffsetTableWriter writer, IDictionary objects, IDictionary offsets);
}
