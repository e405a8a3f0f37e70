using System.Collections.Generic;

using Aspose.Html;
using GalnoRas.Comparison.Html.Node;

/// <summary>
/// Comparison node of an HTML style element
/// </summary>
internal sealed class StyleElementNode :
	ComparisonHtmlCompositeNode,
	StyleNode2,
	IComparisonContainer,
	IComparisonNode,
	System.Collections.IEnumerable,
	IIdentifiable
{
	/// <summary>
	/// The selectors
	/// </summary>
	private List<string> sections;

	/// <summary>
	/// The rules
	/// </summary>
	private List<IStyledNode> items;

	/// <summary>
	/// Initializes a new instance of the <see cref="StyleElementNode"/> class
	/// </summary>
	/// <param name="node">The node<see cref="HTMLStyleElement"/></param>
	internal StyleElementNode(HTMLStyleElement node)
		: base(node)
	{
		// Rules are parsed once from the element text here. Selectors starts empty, so
		// ReloadStyleProperties adds nothing until selectors are filled in.
		Rules = StyleElementNode.ExtractSheet(this.Text);
		Selectors = new List<string>();
	}

	/// <summary>
	/// The GetAsposeObject
	/// </summary>
	/// <returns>The <see cref="object"/></returns>
	public override object GetAsposeObject()
	{
		return Node;
	}

	/// <summary>
	/// Adds the declarations of the style to every rule that is not deleted
	/// </summary>
	public void ReloadStyleProperties()
	{
		foreach (IStyledNode item in this.Rules)
		{
			if (item.StatusForUpdate == "delete")
			{
				continue;
			}

			// Declarations split on ';' and then ':', so a value that itself holds ':' gives more
			// than two parts and is dropped. Example: "color:red;background:url(a:b)" keeps only
			// color.
			string[] properties = item.Style.GetFullCss().Split(';');
			foreach (string t in properties)
			{
				string[] pair = t.Split(':');
				if (2 == pair.Length)
				{
					ResolveStyleSheet(item, new KeyValuePair<string, string>(pair[0], pair[1]));
				}
			}
		}
	}

	/// <summary>
	/// Adds the property when the rule is one of the selectors
	/// </summary>
	/// <param name="sheet">The sheet<see cref="IStyledNode"/></param>
	/// <param name="property">The property<see cref="KeyValuePair{string, string}"/></param>
	private void ResolveStyleSheet(IStyledNode sheet, KeyValuePair<string, string> property)
	{
		// Matching is exact and case-sensitive against the rule name.
		if (this.Selectors.Contains(sheet.Name))
		{
			sheet.AddProperty(property);
		}
	}

	/// <summary>
	/// Builds the text of the style sheet
	/// </summary>
	/// <returns>The <see cref="string"/></returns>
	public string BuildStylesheetText()
	{
		// Starts as null, so with no rules the result is null, not empty. Rules are joined with no
		// separator: "p { color: red; }h1 { margin: 0; }".
		string css = null;
		foreach (IStyledNode item in this.Rules)
		{
			css = css + item.Name + " " + ResolveDictionary(item.GetAttributeMap());
		}

		return css;
	}

	/// <summary>
	/// The ResolveDictionary
	/// </summary>
	/// <param name="dictionary">The dictionary<see cref="Dictionary{string, string}"/></param>
	/// <returns>The <see cref="string"/></returns>
	private static string ResolveDictionary(Dictionary<string, string> dictionary)
	{
		string css = "{";
		foreach (KeyValuePair<string, string> item in dictionary)
		{
			css += " " + item.Key + ": " + item.Value + ";";
		}

		css += " }";
		return css;
	}

	/// <summary>
	/// Gets or sets the Selectors
	/// </summary>
	public List<string> Selectors
	{
		get { return sections; }
		set { sections = value; }
	}

	/// <summary>
	/// Gets or sets the Rules
	/// </summary>
	public List<IStyledNode> Rules
	{
		get { return items; }
		set { items = value; }
	}

	/// <summary>
	/// The ExtractSheet
	/// </summary>
	/// <param name="text">The text<see cref="string"/></param>
	/// <returns>The <see cref="List{IStyledNode}"/></returns>
	private static List<IStyledNode> ExtractSheet(string text)
	{
		// Line breaks are removed first so a selector or block spread over lines reads as one
		// piece.
		string textWithoutLineSeparator = text.Replace("\r\n", string.Empty).Replace("\n", string.Empty).Trim();
		List<IStyledNode> result = new List<IStyledNode>();
		do
		{
			int startBracket = textWithoutLineSeparator.IndexOf("{", System.StringComparison.Ordinal);
			int endBracket = startBracket == -1 ? -1 : textWithoutLineSeparator.IndexOf("}", startBracket, System.StringComparison.Ordinal);
			// Stops when no complete block is left; trailing text without braces is dropped.
			if (startBracket == -1 || endBracket == -1)
			{
				break;
			}

			// The text before the first '{' is the selector and the block runs to the first '}' after it,
			// so nested blocks are not followed.
			string sectionText = textWithoutLineSeparator.Substring(0, startBracket);
			Dictionary<string, string> itemText = ExtractItem(textWithoutLineSeparator.Substring(startBracket, endBracket - startBracket + 1));
			IStyledNode item = new ComparisonNode4(sectionText.Trim(), itemText);
			result.Add(item);
			// Drops the consumed rule. Example: "a{x:1}b{y:2}" leaves "b{y:2}" for the next pass.
			textWithoutLineSeparator = textWithoutLineSeparator.Substring(endBracket + 1, textWithoutLineSeparator.Length - endBracket - 1);
		}
		while (textWithoutLineSeparator.Length > 0);

		return result;
	}

	/// <summary>
	/// The ExtractItem
	/// </summary>
	/// <param name="text">The text<see cref="string"/></param>
	/// <returns>The <see cref="Dictionary{string, string}"/></returns>
	private static Dictionary<string, string> ExtractItem(string text)
	{
		Dictionary<string, string> items = new Dictionary<string, string>();
		foreach (string property in text.Replace("{", string.Empty).Replace("}", "").Split(';'))
		{
			string prop = property.Trim();
			if (prop.Length > 0)
			{
				string[] items2 = prop.Split(new[] { ':' }, 2);
				if (2 == items2.Length)
				{
					// A repeated property keeps its last value.
					items[items2[0].Trim()] = items2[1].Trim();
				}
			}
		}

		// Refilled from a sorted copy so properties come out in key order, which makes rebuilt
		// text independent of source order.
		items = new Dictionary<string, string>(new SortedDictionary<string, string>(items));
		return items;
	}

	/// <summary>
	/// Checks whether a rule has the given name
	/// </summary>
	/// <param name="nameCSS">The nameCSS<see cref="string"/></param>
	/// <returns>The <see cref="bool"/></returns>
	public bool HasSelector(string nameCSS)
	{
		// Only this method tolerates a null Rules; FindRule and GetItemsAsStyle assume it is set.
		if (this.Rules != null)
		{
			foreach (IStyledNode css in Rules)
			{
				// Ordinal, case-sensitive comparison; the first match wins.
				if (css.Name.Equals(nameCSS))
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Gets a rule by name
	/// </summary>
	/// <param name="nameCSS">The nameCSS<see cref="string"/></param>
	/// <returns>The <see cref="IStyledNode"/></returns>
	public IStyledNode FindRule(string nameCSS)
	{
		foreach (IStyledNode item in Rules)
		{
			if (item.Name.Equals(nameCSS))
			{
				IStyledNode x = item;

				return x;
			}
		}

		return null;
	}

	/// <summary>
	/// The GetItemsAsStyle
	/// </summary>
	/// <returns>The <see cref="List{IComparisonContainer}"/></returns>
	public List<IComparisonContainer> GetItemsAsStyle()
	{
		List<IComparisonContainer> list = new List<IComparisonContainer>(Rules.Count);
		foreach (IStyledNode item in Rules)
		{
			// Every rule must also implement IComparisonContainer, or this cast throws.
			list.Add((IComparisonContainer) item);
		}

		return list;
	}

	/// <summary>
	/// Gets the Id
	/// </summary>
	public string GetId()
	{
		// The wrapped node is the HTMLStyleElement passed to the constructor.
		return ((HTMLStyleElement) GetAsposeObject()).Id;
	}

	/// <summary>
	/// Sets the Id
	/// </summary>
	public void SetId(string value)
	{
		((HTMLStyleElement) GetAsposeObject()).Id = value;
	}

	/// <summary>
	/// Gets the ClassName
	/// </summary>
	public string GetKey()
	{
		return ((HTMLStyleElement) GetAsposeObject()).ClassName;
	}

	/// <summary>
	/// Sets the ClassName
	/// </summary>
	public void SetKey(string value)
	{
		((HTMLStyleElement) GetAsposeObject()).ClassName = value;
	}
}
