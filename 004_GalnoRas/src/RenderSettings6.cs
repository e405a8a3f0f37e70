/// <summary>
/// Mutable bag of rendering options with get/set pairs and a CreateDefault preset; setters do no
/// validation and accept null.
/// </summary>
internal sealed class RenderSettings6
{
	/// <summary>
	/// Each call builds fresh DataUriBuilder and FormatOptions instances, so two default settings
	/// objects never share providers.
	/// </summary>
	internal static RenderSettings6 CreateDefault()
	{
		RenderSettings6 settings = new RenderSettings6();
		settings.SetSource(new DataUriBuilder());
		settings.SetFallback(new DataUriBuilder());
		settings.SetEnabled(true);
		// Label is set to null explicitly, which matches the field's default and marks it as
		// unset.
		settings.SetLabel(null);
		settings.SetKind(CaseConversion.Lower);
		settings.SetMode(QuoteType2.DoubleQuote);
		settings.SetTarget(ChildSelector.Child);
		// The nested options get their own source and fallback builders and use single quotes,
		// while the outer settings use double quotes.
		FormatOptions options = new FormatOptions();
		options.SetSource(new DataUriBuilder());
		options.SetFallback(new DataUriBuilder());
		options.SetMode(QuoteType2.SingleQuote);
		options.SetEnabled(true);
		settings.SetOptions(options);
		return settings;
	}

	public IResourceNameProvider GetSource()
	{
		return this.source;
	}

	public void SetSource(IResourceNameProvider value)
	{
		this.source = value;
	}

	public ChildSelector GetTarget()
	{
		return this.target;
	}

	public void SetTarget(ChildSelector value)
	{
		this.target = value;
	}

	public IResourceNameProvider GetFallback()
	{
		return this.fallback;
	}

	public void SetFallback(IResourceNameProvider value)
	{
		this.fallback = value;
	}

	public QuoteType2 GetMode()
	{
		return this.mode;
	}

	public void SetMode(QuoteType2 value)
	{
		this.mode = value;
	}

	public CaseConversion GetKind()
	{
		return this.kind;
	}

	public void SetKind(CaseConversion value)
	{
		this.kind = value;
	}

	public bool GetEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.label = value;
	}

	public FormatOptions GetOptions()
	{
		return this.options;
	}

	public void SetOptions(FormatOptions value)
	{
		this.options = value;
	}

	private IResourceNameProvider source;

	private ChildSelector target;

	private IResourceNameProvider fallback;

	private QuoteType2 mode;

	private CaseConversion kind;

	private bool enabled;

	private string label;

	private FormatOptions options;
}
