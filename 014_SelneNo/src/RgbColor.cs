/// <summary>
/// Red, green and blue sit in slots 0, 1 and 2 of the underlying short store, so changing an index
/// changes the stored layout.
/// </summary>
[TagAttribute]
internal sealed class RgbColor : ShortValueStore
{
    /// <summary>
    /// Gets or sets the red component value.
    /// </summary>
    /// <value>The red component value.</value>
    public short Red
    {
        get { return this.ReadInt16(0); }
        set { this.WriteInt16(0, value); }
    }

    /// <summary>
    /// Gets or sets the green component value.
    /// </summary>
    /// <value>The green component value.</value>
    public short Green
    {
        get { return this.ReadInt16(1); }
        set { this.WriteInt16(1, value); }
    }

    /// <summary>
    /// Gets or sets the blue component value.
    /// </summary>
    /// <value>The blue component value.</value>
    public short Blue
    {
        get { return this.ReadInt16(2); }
        set { this.WriteInt16(2, value); }
    }
}
