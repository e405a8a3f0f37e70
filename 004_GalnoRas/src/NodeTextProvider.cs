using ZenbeMex;

/// <summary>
/// Provides the text of a layout entity by its kind.
/// </summary>
internal sealed class NodeTextProvider : LayoutEntity2
{
	/// <summary>
	/// String value.
	/// </summary>
	private readonly string text;

	/// <summary>
	/// Initializes a new instance of the <see cref="NodeTextProvider"/> class.
	/// </summary>
	/// <param name="text">String value.</param>
	internal NodeTextProvider(string text) : base()
	{
		// Null text is stored as an empty string, so TEXT and SYMBOL entities never return null.
		this.text = text ?? string.Empty;
	}

	/// <summary>
	/// Gets the kind of the entity.
	/// </summary>
	/// <returns>Kind value.</returns>
	public string GetSourceText()
	{
		// Returns the kind, not the text passed to the constructor.
		return this.Kind;
	}

	/// <summary>
	/// Gets text of the entity.
	/// </summary>
	public override string CollectText
	{
		get
		{
			// Kind matching is case-sensitive, and unknown kinds contribute no text.
			switch (this.Kind)
			{
				case "PARAGRAPH":
					return ControlChar.ParagraphBreak
						;
				case "TEXT":
				case "SYMBOL":
					return this.text
						;
				case "TAB":
					return ControlChar.Tab;
				case "SPACES":
					// The whole SPACES entity yields one space.
					return " ";
				default:
					return string.Empty;
			}
		}
	}

	/// <summary>
	/// Gets the content node.
	/// </summary>
	public override Node GetContentNode
	{
		get
		{
			return this.ContentNode;
		}
	}
}
