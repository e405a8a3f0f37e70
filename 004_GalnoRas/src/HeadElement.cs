using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Metadata element for the head tag; adding text or removing it throws NotSupportedException.
/// </summary>
internal sealed class HeadElement : ElementNode4
{
	public const string TagName = "head";

	[SpecialName]
	public override string GetName2()
	{
		return TagName;
	}

	[SpecialName]
	public override ContentCategories CreateWriter()
	{
		return ContentCategories.None;
	}

	[SpecialName]
	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.Metadata;
	}

	[SpecialName]
	public override bool AllowsText()
	{
		return false;
	}

	public override ElementNode4 AppendText(string a)
	{
		throw new NotSupportedException("HEAD element cannot have a text content, which is not a part of other elements");
	}

	public override ElementNode4 PrependText(string a)
	{
		throw new NotSupportedException("HEAD element cannot have a text content, which is not a part of other elements");
	}

	public override void Remove()
	{
		throw new NotSupportedException("Cannot cut off a HEAD element");
	}

	/// <summary>
	/// Left empty, so children passed here are dropped.
	/// </summary>
	protected internal override void AddChild(IStringAttributes a)
	{
	}

	/// <summary>
	/// Only the GetContext items are copied into the clone.
	/// </summary>
	public override DocumentNode CloneNode()
	{
		HeadElement clone = new HeadElement();
		NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), (string[])null);
		return clone;
	}

	/// <summary>
	/// Reads only the first title element; null when none exists or it is not a TitleElement2.
	/// </summary>
	public string GetTitle()
	{
		List<DocumentNode> list = FindByElementName("title");
		if (SequenceUtilities.IsNullOrEmpty(list))
		{
			return null;
		}
		TitleElement2 title = list[0] as TitleElement2;
		if (title == null)
		{
			return null;
		}
		return title.GetText();
	}

	/// <summary>
	/// Charset comes from the first meta element only; later meta elements are not looked at.
	/// </summary>
	public System.Text.Encoding GetEncoding()
	{
		List<DocumentNode> list = FindByElementName("meta");
		if (SequenceUtilities.IsNullOrEmpty(list))
		{
			return null;
		}
		MetaElement meta = list[0] as MetaElement;
		if (meta == null)
		{
			return null;
		}
		return meta.Charset();
	}
}
