/// <summary>
/// Chains calls onto a NumberFormatter and returns itself so the calls can be strung together. Each
/// setter appends a fixed opening string, then the value, then a shared closing string, all through
/// akqu. Reset calls akqy(true) and appends a starting string. Build appends a final string and
/// hands back the same formatter, so it belongs at the end of a chain.
/// </summary>
internal sealed class SelectorBuilder
{
	private NumberFormatter formatter;

	public SelectorBuilder(NumberFormatter numberFormatter)
	{
		formatter = numberFormatter;
	}

	public SelectorBuilder Select(string text)
	{
		formatter.akqu(text);
		return this;
	}

	public SelectorBuilder Invoke(string text, object[] args)
	{
		// Passes the text and the argument array together in a single akqu call.
		formatter.akqu(text, args);
		return this;
	}

	public SelectorBuilder Reset()
	{
		formatter.akqy(true);
		Select(ResourceStrings2.GetString(-922973369));
		return this;
	}

	public NumberFormatter Build()
	{
		Select(ResourceStrings2.GetString(-923309250));
		return formatter;
	}

	public SelectorBuilder AddFilter(ArgbColor3 color)
	{
		// AddFilter and the color overload of SetOrder differ only in their opening string.
		formatter.akqu(ResourceStrings2.GetString(-922973367)).akqu(color).akqu(ResourceStrings2.GetString(-923309886));
		return this;
	}

	public SelectorBuilder SetOrder(ArgbColor3 color)
	{
		formatter.akqu(ResourceStrings2.GetString(-922973347)).akqu(color).akqu(ResourceStrings2.GetString(-923309886));
		return this;
	}

	public SelectorBuilder SetOrder(string value)
	{
		formatter.akqu(ResourceStrings2.GetString(-922973347)).akqu(ResourceStrings2.GetString(-923326288)).akqu(ResourceStrings2.GetString(-923309886));
		return this;
	}

	public SelectorBuilder SetWeight(float weight)
	{
		formatter.akqu(ResourceStrings2.GetString(-922973393)).akqu(weight).akqu(ResourceStrings2.GetString(-923309886));
		return this;
	}

	public SelectorBuilder SetLabel(string label)
	{
		formatter.akqu(ResourceStrings2.GetString(-922979068)).akqu(label).akqu(ResourceStrings2.GetString(-923309886));
		return this;
	}

	public SelectorBuilder SetTitle(string title)
	{
		formatter.akqu(ResourceStrings2.GetString(-922973378)).akqu(title).akqu(ResourceStrings2.GetString(-923309886));
		return this;
	}

	public SelectorBuilder SetDescription(string description)
	{
		formatter.akqu(ResourceStrings2.GetString(-922973428)).akqu(description).akqu(ResourceStrings2.GetString(-923309886));
		return this;
	}
}
