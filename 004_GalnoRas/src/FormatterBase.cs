/// <summary>
/// Formatter over SourceDescriptor values; both text helpers wrap the string with StyleKey.asws
/// before calling the inherited Render or RenderDefault, and the keyed virtual returns null unless
/// overridden.
/// </summary>
internal abstract class FormatterBase : SerializerBase3<SourceDescriptor>
{
	public abstract string __na3b1b752faaba338314444e4();

	public string RenderWithOptions(string text, TextLayoutOptions options)
	{
		return this.Render(new SourceDescriptor(text, StyleKey.asws), options);
	}

	public string RenderText(string text)
	{
		return this.RenderDefault(new SourceDescriptor(text, StyleKey.asws));
	}

	public virtual int? __na3b1b752faaba338314444e4(StyleKey key, TextLayoutOptions options)
	{
		return null;
	}
}
