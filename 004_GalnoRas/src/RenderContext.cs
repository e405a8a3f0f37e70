/// <summary>
/// Carries a nesting level, a group style, a config pair and a session pair together as one unit;
/// the constructor stores them and the getters return them unchanged.
/// </summary>
internal sealed class RenderContext
{
	private readonly int level;

	private readonly GroupKind style;

	private readonly ValuePair2 config;

	private readonly ContextPair session;

	public RenderContext(int level, GroupKind style, ValuePair2 config, ContextPair session)
	{
		this.session = session;
		this.config = config;
		this.level = level;
		this.style = style;
	}

	public int GetLevel()
	{
		return level;
	}

	public GroupKind GetStyle()
	{
		return style;
	}

	public ValuePair2 GetConfig()
	{
		return config;
	}

	public ContextPair GetSession()
	{
		return session;
	}
}
