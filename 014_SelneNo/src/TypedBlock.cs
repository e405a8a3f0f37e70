/// <summary>
/// Header, flags and payload are never assigned here, so the getters return defaults.
/// </summary>
internal sealed class TypedBlock : AttributeBase
{
	private GlyphMap header;
	private ushort flags;
	private DataSource payload;

	internal TypedBlock(long id, int kind) : base(id, kind)
	{
	}

	public GlyphMap GetHeader()
	{
		return this.header;
	}

	public DataSource GetPayload()
	{
		return this.payload;
	}

	public ushort GetFlags()
	{
		return this.flags;
	}

    /// <summary>
    /// Gets the name of the element.
    /// </summary>
    /// <value>
    /// The name of the element.
    /// </value>
    internal override string GetTypeName()
    {
        return "feFuncG";
    }
}
