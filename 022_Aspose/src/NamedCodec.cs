/// <summary>
/// Represents JPEG 2000 Segment object with its marker.
/// </summary>
internal abstract class NamedCodec : RecordBase
{
    /// <summary>
    /// Marker of the segment.
    /// </summary>
    protected readonly string name;

    /// <summary>
    /// Initializes a new instance of the <see cref="NamedCodec" /> class.
    /// </summary>
    /// <param name="position">The offset of current segment.</param>
    /// <param name="marker">The marker of current segment.</param>
    internal NamedCodec(long position, string marker) : base(position)
    {
        name = marker;
    }

    /// <summary>
    /// Gets the marker of this segment.
    /// </summary>
    /// <returns>The marker of this segment.</returns>
    public string GetName()
    {
        return name;
    }
}
