/*
 * Models an abbr element whose title is held in a field apart from its attribute collection. Title
 * text that TextDirectionHelper reports as whitespace only is stored as null. FinalizeElement
 * copies the field back into the attributes. Cloning and building from attributes pass the title
 * through the setter and copy every other attribute with the title left out, so the attribute list
 * never holds a second copy of the title.
 */
using System.Diagnostics;

internal sealed partial class AbbrElement : ParentElement, IFinalizable
{
	public const string TagName = "abbr";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string title;

	public AbbrElement(string value)
		: this()
	{
		this.Title(value);
	}

	public string Title()
	{
		return title;
	}

	public void Title(string value)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(value))
		{
			title = null;
		}
		else
		{
			title = value;
		}
	}

	public override string GetTagName()
	{
		return "abbr";
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.Flow | ElementCategory.Phrasing;
	}

	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.Phrasing;
	}

	/// <summary>
	/// There are three cases. An existing title attribute is overwritten, or it is removed when the
	/// field is null. A missing attribute is added only when the field is non-null.
	/// </summary>
	public void FinalizeElement()
	{
		if (attributes.Contains("title"))
		{
			if (title != null)
			{
				attributes.SetAttribute("title", title);
			}
			else
			{
				attributes.Remove("title");
			}
		}
		else if (title != null)
		{
			attributes.Add(new HtmlAttribute("title", title));
		}
	}

	protected internal override CssNodeBase CloneNode()
	{
		AbbrElement clone = new AbbrElement(title);
		// The title is excluded here because the constructor has already set the field.
		// FinalizeElement writes the field back later.
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), new string[] { "title" });
		return clone;
	}

	internal static AbbrElement FromAttributes(AttributeCollection2 source)
	{
		AbbrElement element = new AbbrElement();
		if (CollectionExtensions.IsNullOrEmpty<IPrintable>(source))
		{
			return element;
		}
		element.Title(source.GetValue("title"));
		AttributeCollection2.CopyExcept(source, element.GetAttributes(), new string[] { "title" });
		return element;
	}
}
