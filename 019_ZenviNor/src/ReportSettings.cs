internal sealed partial class ReportSettings : NodeBase4
{
	/// <summary>
	/// Formatted only when non-null, and joined with ", " into a single line of the description.
	/// </summary>
	private string[] items;

	private bool isActive;

	private string name;

	private string source;

	private string owner;

	private string category;

	private string description;

	private string comment;

	/// <summary>
	/// Runs the parameterless constructor first and then stores the given value as the source.
	/// </summary>
	public ReportSettings(string value)
		: this()
	{
		SetSource(value);
	}

	/// <summary>
	/// Returns the stored array reference itself, so the caller and this instance share one array.
	/// </summary>
	public string[] GetItems()
	{
		return items;
	}

	/// <summary>
	/// Stores the given array reference without copying it.
	/// </summary>
	public void SetItems(string[] a)
	{
		items = a;
	}

	public bool IsActive()
	{
		return isActive;
	}

	public void SetActive(bool value)
	{
		isActive = value;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public string GetSource()
	{
		return source;
	}

	public void SetSource(string value)
	{
		source = value;
	}

	public string GetOwner()
	{
		return owner;
	}

	public void SetOwner(string value)
	{
		owner = value;
	}

	public string GetCategory()
	{
		return category;
	}

	public void SetCategory(string value)
	{
		category = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	public string GetComment()
	{
		return comment;
	}

	public void SetComment(string value)
	{
		comment = value;
	}

	/// <summary>
	/// Builds one formatted line per field, each with a label from the resource table and ending in
	/// '\n'. The order is fixed: items, the active flag, then name, source, owner, category,
	/// description and comment.
	/// </summary>
	public override string Describe()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// Items are skipped when null; the elements are joined into one format argument.
		if (GetItems() != null)
		{
			stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406252), string.Join(", ", GetItems()), '\n');
		}
		System.Text.StringBuilder stringBuilder2 = stringBuilder;
		string format = ResourceStrings2.GetString(-923409672);
		string label = ResourceStrings2.GetString(-923406295);
		bool flag = IsActive();
		// The active flag is written as its Boolean text, True or False.
		stringBuilder2.AppendFormat(format, label, flag.ToString(), '\n');
		// String fields that are null are passed to AppendFormat as null arguments and format as
		// empty text, so their lines still appear.
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406333), GetName(), '\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923406306), GetSource(), '\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405833), GetOwner(), '\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405874), GetCategory(), '\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405863), GetDescription(), '\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923405900), GetComment(), '\n');
		string result = stringBuilder.ToString();
		return result;
	}
}
