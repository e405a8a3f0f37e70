/// <summary>
/// Bundles four strings (title, footer, subtitle, caption) and three flags as plain get/set pairs
/// with no checks or side effects. Each field starts at its default, null for the strings and false
/// for the flags, except footer, which is set from the string pool, so a fresh instance already has
/// a footer value.
/// </summary>
internal sealed class ReportOptions
{
	public ReportOptions()
	{
	}

	internal string GetTitle()
	{
		return this.title;
	}

	internal void SetTitle(string value)
	{
		this.title = value;
	}

	internal string GetFooter()
	{
		return this.footer;
	}

	internal void SetFooter(string value)
	{
		this.footer = value;
	}

	internal string GetSubtitle()
	{
		return this.subtitle;
	}

	internal void SetSubtitle(string value)
	{
		this.subtitle = value;
	}

	internal string GetCaption()
	{
		return this.caption;
	}

	internal void SetCaption(string value)
	{
		this.caption = value;
	}

	internal bool GetIsEnabled()
	{
		return this.isEnabled;
	}

	internal void SetIsEnabled(bool value)
	{
		this.isEnabled = value;
	}

	internal bool GetIsRequired()
	{
		return this.isRequired;
	}

	internal void SetIsRequired(bool value)
	{
		this.isRequired = value;
	}

	internal bool GetIsVisible()
	{
		return this.isVisible;
	}

	internal void SetIsVisible(bool value)
	{
		this.isVisible = value;
	}

	private string title;

	private string footer = StringPool.Lookup(-187774151);

	private string subtitle;

	private string caption;

	private bool isEnabled;

	private bool isRequired;

	private bool isVisible;
}
