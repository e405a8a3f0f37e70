/// <summary>
/// Immutable holder of a log level, a log category and a label, all set at construction; the
/// getters return them unchanged, and GetContext returns the level.
/// </summary>
internal sealed class ContextBinding
{
	private readonly LogLevel level;

	private readonly LogCategory source;

	private readonly string label;

	public ContextBinding(LogLevel level, LogCategory source, string label)
	{
		this.level = level;
		this.source = source;
		this.label = label;
	}

	public LogLevel GetContext()
	{
		return level;
	}

	public string GetLabel()
	{
		return label;
	}

	public LogCategory GetSource()
	{
		return source;
	}
}
