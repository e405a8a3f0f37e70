/// <summary>
/// Holds a title, name and text and exposes itself through four interfaces so visitors and matchers
/// can handle each view in turn.
/// </summary>
internal sealed class NamedEntry4 : IConstrainable, IKeyed, INamedValue, IStringAccessor
{
	private string title;

	private string name;

	private string text;

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName6(string value)
	{
		name = value;
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	public bool IsConstrained()
	{
		// An entry counts as constrained when its title is null or empty.
		return string.IsNullOrEmpty(GetTitle());
	}

	public void SetConstraint(IEntityStreamVisitor visitor)
	{
		if (visitor != null)
		{
			visitor.Visit((IConstrainable)this);
			visitor.Visit((IKeyed)this);
			visitor.Visit((INamedValue)this);
			visitor.Visit((IStringAccessor)this);
		}
	}

	public void SetConstraint(ITypeMatcher matcher)
	{
		if (matcher != null)
		{
			// The matcher skips the IConstrainable view that the visitor overload also receives;
			// both overloads do nothing for null.
			matcher.Matches((IKeyed)this);
			matcher.Matches((INamedValue)this);
			matcher.Matches((IStringAccessor)this);
		}
	}

	internal NamedEntry4(string title)
	{
		SetTitle(title);
	}
}
