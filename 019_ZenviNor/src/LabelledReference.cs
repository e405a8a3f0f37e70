/*
 * Holds a title, description, summary and name, and passes the title, summary and name to two
 * families of visitors.
 */
using ZenviNor.FileFormats.Cad;

internal class LabelledReference : IMixedVisitor, ITitledItem, ISummary, INamed2
{
	private string title;

	private string description;

	private string summary;

	private string name;

	/// <summary>
	/// Description is not set here, so it stays null until SetDescription is called.
	/// </summary>
	internal LabelledReference(string title, string summary, string name)
	{
		SetTitle3(title);
		SetSummary(summary);
		SetName(name);
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle3(string value)
	{
		title = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	public string GetSummary()
	{
		return summary;
	}

	public void SetSummary(string value)
	{
		summary = value;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	/// <summary>
	/// Returns false only when title, summary and name are all non-empty; description is not
	/// checked.
	/// </summary>
	public bool IsHandled()
	{
		if (!string.IsNullOrEmpty(GetTitle()) && !string.IsNullOrEmpty(GetSummary()) && !string.IsNullOrEmpty(GetName()))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// A null visitor is ignored; otherwise the visitor must also implement IEntityVisitor3 or the
	/// cast throws. Visit order is title, name, summary.
	/// </summary>
	public void Accept(IVisitor5 visitor)
	{
		if (visitor != null)
		{
			visitor.Add((IMixedVisitor)this);
			((IEntityVisitor3)visitor).Visit14((ITitledItem)this);
			((IEntityVisitor3)visitor).Visit30((INamed2)this);
			((IEntityVisitor3)visitor).Visit11((ISummary)this);
		}
	}

	public void Accept(IEntityVisitor2 visitor)
	{
		if (visitor != null)
		{
			((IVisitor2)visitor).Visit((ITitledItem)this);
			((IVisitor2)visitor).Visit((ISummary)this);
			((IVisitor2)visitor).Visit((INamed2)this);
		}
	}
}
