/// <summary>
/// Holds document metadata as string fields plus a thumbnail byte array and two string
/// dictionaries, each read and written through a get and set method pair. No setter validates,
/// trims or converts its input, and no method derives one field from another.
/// </summary>
internal sealed class DocumentProperties4
{
	private string title;

	private string author;

	private string subject;

	private string keywords;

	private string company;

	private string manager;

	private string category;

	private string remarks;

	private string revision;

	private string versionText;

	/// <summary>
	/// Created, modified and printed times are kept as text, so any date format or parsing is left
	/// to whoever sets and reads them.
	/// </summary>
	private string createdText;

	private string modifiedText;

	private string printedText;

	/// <summary>
	/// Editing time is also plain text, with no unit or format enforced here.
	/// </summary>
	private string editingTime;

	/// <summary>
	/// This is the only field with an initializer, so GetValue returns an empty string until
	/// SetValue runs; every other field starts null.
	/// </summary>
	private string value = string.Empty;

	/// <summary>
	/// SetThumbnail stores the array reference it receives and GetThumbnail returns that same
	/// reference, so the caller and this object share one array.
	/// </summary>
	private byte[] thumbnail;

	private string documentGuid;

	private string sourcePath;

	private string fileName;

	/// <summary>
	/// Starts null and nothing in this class creates a dictionary, so a caller must assign one
	/// through SetCustomProperties before adding entries to what GetCustomProperties returns.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, string> customProperties;

	/// <summary>
	/// Also starts null and is never created here; it is held as a separate dictionary from the
	/// custom properties and the two are never merged.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, string> builtInProperties;

	public string GetValue()
	{
		return this.value;
	}

	/// <summary>
	/// Null is accepted, after which GetValue returns null rather than the initial empty string.
	/// </summary>
	public void SetValue(string newValue)
	{
		value = newValue;
	}

	public string GetTitle()
	{
		return this.title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public string GetAuthor()
	{
		return this.author;
	}

	public void SetAuthor(string value)
	{
		author = value;
	}

	public string GetSubject()
	{
		return this.subject;
	}

	public void SetSubject(string value)
	{
		subject = value;
	}

	public string GetKeywords()
	{
		return this.keywords;
	}

	public void SetKeywords(string value)
	{
		keywords = value;
	}

	public string GetCompany()
	{
		return this.company;
	}

	public void SetCompany(string value)
	{
		company = value;
	}

	public string GetManager()
	{
		return this.manager;
	}

	public void SetManager(string value)
	{
		manager = value;
	}

	public string GetCategory()
	{
		return this.category;
	}

	public void SetCategory(string value)
	{
		category = value;
	}

	public string GetRemarks()
	{
		return this.remarks;
	}

	public void SetRemarks(string value)
	{
		remarks = value;
	}

	public string GetRevision()
	{
		return this.revision;
	}

	public void SetRevision(string value)
	{
		revision = value;
	}

	public string GetVersionText()
	{
		return this.versionText;
	}

	public void SetVersionText(string value)
	{
		versionText = value;
	}

	public string GetCreatedText()
	{
		return this.createdText;
	}

	public void SetCreatedText(string value)
	{
		createdText = value;
	}

	public string GetModifiedText()
	{
		return this.modifiedText;
	}

	public void SetModifiedText(string value)
	{
		modifiedText = value;
	}

	public string GetPrintedText()
	{
		return this.printedText;
	}

	public void SetPrintedText(string value)
	{
		printedText = value;
	}

	public string GetEditingTime()
	{
		return this.editingTime;
	}

	public void SetEditingTime(string value)
	{
		editingTime = value;
	}

	public byte[] GetThumbnail()
	{
		return this.thumbnail;
	}

	public void SetThumbnail(byte[] value)
	{
		thumbnail = value;
	}

	public string GetDocumentGuid()
	{
		return this.documentGuid;
	}

	public void SetDocumentGuid(string value)
	{
		documentGuid = value;
	}

	public string GetSourcePath()
	{
		return this.sourcePath;
	}

	public void SetSourcePath(string value)
	{
		sourcePath = value;
	}

	public string GetFileName()
	{
		return this.fileName;
	}

	public void SetFileName(string value)
	{
		fileName = value;
	}

	public System.Collections.Generic.Dictionary<string, string> GetCustomProperties()
	{
		return this.customProperties;
	}

	public void SetCustomProperties(System.Collections.Generic.Dictionary<string, string> value)
	{
		customProperties = value;
	}

	public System.Collections.Generic.Dictionary<string, string> GetBuiltInProperties()
	{
		return this.builtInProperties;
	}

	public void SetBuiltInProperties(System.Collections.Generic.Dictionary<string, string> value)
	{
		builtInProperties = value;
	}
}
