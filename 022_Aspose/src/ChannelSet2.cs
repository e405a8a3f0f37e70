internal sealed partial class ChannelSet2
{
    /// <summary>
    /// The constructors never assign these fields directly; they call ham and han instead.
    /// </summary>
    private ArgbColor a0;
    private ArgbColor a3;
    private FourTileBuffer b0;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelSet2"/> class.
    /// </summary>
    public ChannelSet2()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelSet2"/> class.
    /// </summary>
    /// <param name="a0">The A0.</param>
    /// <param name="a3">The A3.</param>
    /// <param name="b0">The B0.</param>
    public ChannelSet2(ArgbColor a0, ArgbColor a3, FourTileBuffer b0)
    {
        // a0 and b0 both go through ham, and a3 goes through han. Any argument a constructor does
        // not take keeps its default.
        ham(a0);
        han(a3);
        ham(b0);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelSet2"/> class.
    /// </summary>
    /// <param name="a0">The A0.</param>
    /// <param name="a3">The A3.</param>
    public ChannelSet2(ArgbColor a0, ArgbColor a3)
    {
        // Same calls as the three-argument form, without b0.
        ham(a0);
        han(a3);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelSet2"/> class.
    /// </summary>
    /// <param name="a0">The A0.</param>
    public ChannelSet2(ArgbColor a0)
    {
        ham(a0);
    }
}
