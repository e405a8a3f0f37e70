using System.IO;

/// <summary>
/// An entry that filters data and then reads a character command.
/// </summary>
internal sealed class ExtendedSectionEntry : CodecBase3
{
    /// <summary>
    /// The length of the data to filter.
    /// </summary>
    private int dataLength;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtendedSectionEntry"/> class.
    /// </summary>
    /// <param name="a">The job<see cref="RenderJob"/>.</param>
    /// <param name="b">The length<see cref="int"/>.</param>
    internal ExtendedSectionEntry(RenderJob a, int b)
        : base(a) => this.dataLength = b;

    /// <summary>
    /// Gets whether the entry can be read.
    /// </summary>
    /// <returns>The <see cref="bool"/>.</returns>
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead() => false;

    /// <summary>
    /// Reads the entry from the stream.
    /// </summary>
    /// <param name="a">The stream<see cref="BufferedStream"/>.</param>
    public override void Serialize(System.IO.BufferedStream a)
    {
        //// Filter data
        this.GetHandle().geometryWriter.FilterData(this.dataLength, a);

        // ReadByte returns -1 at the end of the stream, and that value is passed on unchanged.
        int value = a.ReadByte();
        this.GetHandle().SetOutput(new CharacterCommand(this.GetHandle(), value));
    }
}
