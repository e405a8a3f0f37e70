/// <summary>
/// Holds six document summary strings: title, subject, author, keywords, comments and category.
/// Each has a plain getter and setter with no validation. Every field stays null until it is set,
/// and the class does not check the values against each other.
/// </summary>
internal sealed class StringProperties : LabelValuePair
{
	private string title;

	private string subject;

	private string author;

	private string keywords;

	private string comments;

	private string category;

	public StringProperties()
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

	internal string GetSubject()
	{
		return this.subject;
	}

	internal void SetSubject(string value)
	{
		this.subject = value;
	}

	internal string GetAuthor()
	{
		return this.author;
	}

	internal void SetAuthor(string value)
	{
		this.author = value;
	}

	internal string GetKeywords()
	{
		return this.keywords;
	}

	internal void SetKeywords(string value)
	{
		this.keywords = value;
	}

	internal string GetComments()
	{
		return this.comments;
	}

	internal void SetComments(string value)
	{
		this.comments = value;
	}

	internal string GetCategory()
	{
		return this.category;
	}

	internal void SetCategory(string value)
	{
		this.category = value;
	}
}
