/// <summary>
/// Exposes a document together with a window state. When built with only a document, windowState
/// stays null, and GetSource and SetSource throw NullReferenceException.
/// </summary>
internal sealed class NamedItemAdapter : IResourceDescriptor
{
	private Document2 document;

	private WindowState windowState;

	/// <summary>
	/// Initializes a new instance of the <see cref="T:NamedItemAdapter" /> class.</summary>
	/// <param name="document">The document.</param>
	/// <param name="state">The window state.</param>
	public NamedItemAdapter(Document2 document, WindowState state)
		: this(document)
	{
		// The chained constructor has already stored the document.
		windowState = state;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:NamedItemAdapter" /> class.</summary>
	/// <param name="document">The document.</param>
	public NamedItemAdapter(Document2 document)
	{
		this.document = document;
	}

	/// <summary>
	/// Gets the document.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public Document2 GetStyle()
	{
		return document;
	}

	/// <summary>
	/// Gets the title of the window state.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetSource()
	{
		return windowState.GetTitle();
	}

	/// <summary>
	/// Sets the title of the window state.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public void SetSource(string value)
	{
		windowState.SetTitle(value);
	}

	/// <summary>
	/// Gets the window state.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public WindowState GetWindowState()
	{
		return windowState;
	}
}
