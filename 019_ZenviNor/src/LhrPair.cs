using System.IO;

/// <summary>
/// Pair of colors read in sequence.
/// </summary>
internal struct LhrPair
{
    public Rgba First;
    public Rgba Second;

    /// <summary>
    /// The two colors are read one after the other, First then Second, and this copy is returned.
    /// </summary>
    public LhrPair Read(BinaryReader reader)
    {
        Rgba color = default(Rgba);
        this.First = color.ReadColor(reader);
        color = default(Rgba);
        this.Second = color.ReadColor(reader);
        return this;
    }
}
