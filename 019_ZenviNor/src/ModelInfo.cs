/// <summary>
/// Holds text fields, an enabled flag, a width and a position, each with a get/set pair except tag,
/// which only CopyFrom reaches. CopyFrom copies every field except width and position from another
/// instance, or clears those same fields when given null. IsSameAs is a loose comparison, not value
/// equality.
/// </summary>
internal sealed class ModelInfo
{
	private string key;

	private string tag;

	private string label;

	private bool isEnabled;

	private string title;

	private string subtitle;

	private string caption;

	private string summary;

	private string prefix;

	private string suffix;

	private string alias;

	private string description;

	private string note;

	private string comment;

	private int width;

	private int position;

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public string GetSubtitle()
	{
		return subtitle;
	}

	public void SetSubtitle(string value)
	{
		subtitle = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	public string GetCaption()
	{
		return caption;
	}

	public void SetCaption(string value)
	{
		caption = value;
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public string GetSummary()
	{
		return summary;
	}

	public void SetSummary(string value)
	{
		summary = value;
	}

	public int GetPosition()
	{
		return position;
	}

	public void SetPosition(int value)
	{
		position = value;
	}

	public string GetComment()
	{
		return comment;
	}

	public void SetComment(string value)
	{
		comment = value;
	}

	public string GetNote()
	{
		return note;
	}

	public void SetNote(string value)
	{
		note = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	public string GetAlias()
	{
		return alias;
	}

	public void SetAlias(string value)
	{
		alias = value;
	}

	public string GetSuffix()
	{
		return suffix;
	}

	public void SetSuffix(string value)
	{
		suffix = value;
	}

	public string GetPrefix()
	{
		return prefix;
	}

	public void SetPrefix(string value)
	{
		prefix = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public string GetKey()
	{
		return key;
	}

	public void SetKey(string value)
	{
		key = value;
	}

	/// <summary>
	/// width and position keep their current values in both branches.
	/// </summary>
	public void CopyFrom(ModelInfo source)
	{
		if (source != null)
		{
			SetKey(source.GetKey());
			tag = source.tag;
			SetLabel(source.GetLabel());
			SetTitle(source.GetTitle());
			SetSubtitle(source.GetSubtitle());
			SetCaption(source.GetCaption());
			SetSummary(source.GetSummary());
			SetPrefix(source.GetPrefix());
			SetSuffix(source.GetSuffix());
			SetAlias(source.GetAlias());
			SetIsEnabled(source.GetIsEnabled());
			SetDescription(source.GetDescription());
			SetNote(source.GetNote());
			SetComment(source.GetComment());
		}
		else
		{
			SetDescription(null);
			SetNote(null);
			SetComment(null);
			SetTitle(null);
			SetSubtitle(null);
			SetCaption(null);
			SetSummary(null);
			SetPrefix(null);
			SetIsEnabled(value: false);
			SetSuffix(null);
			SetAlias(null);
			SetKey(null);
			tag = null;
			SetLabel(null);
		}
	}

	/// <summary>
	/// Two nulls match and a single null does not. Otherwise only title presence, the enabled flag
	/// and whether subtitle and caption are both set are compared, so titles "a" and "b" match.
	/// </summary>
	public static bool IsSameAs(ModelInfo first, ModelInfo second)
	{
		if (first == null)
		{
			if (second == null)
			{
				return true;
			}
			return false;
		}
		if (second == null)
		{
			return false;
		}
		if (first.GetTitle() == null != (second.GetTitle() == null))
		{
			return false;
		}
		if (first.GetIsEnabled() != second.GetIsEnabled())
		{
			return false;
		}
		bool num = first.GetSubtitle() != null && first.GetCaption() != null;
		bool num2 = second.GetSubtitle() != null && second.GetCaption() != null;
		return num == num2;
	}
}
