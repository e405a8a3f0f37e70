/*
 * Models the document head element, which counts as metadata content and refuses direct text and
 * removal from its tree. It offers lookups of the page title and the encoding, each read from the
 * first matching title or meta descendant.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class HeadElement2 : ParentElement
{
	public const string TagName = "head";

	public override string GetTagName()
	{
		return TagName;
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.None;
	}

	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.Metadata;
	}

	public override bool AcceptsChildren()
	{
		return false;
	}

	public override ParentElement AppendText(string text)
	{
		throw new NotSupportedException("HEAD element cannot have a text content, which is not a part of other elements");
	}

	public override ParentElement PrependText(string text)
	{
		throw new NotSupportedException("HEAD element cannot have a text content, which is not a part of other elements");
	}

	public override void Detach()
	{
		throw new NotSupportedException("Cannot cut off a HEAD element");
	}

	protected internal override CssNodeBase CloneNode()
	{
		HeadElement2 headElement = new HeadElement2();
		// Only the attributes are copied; no child elements are added to the clone.
		AttributeCollection2.CopyExcept(GetAttributes(), headElement.GetAttributes(), null);
		return headElement;
	}

	public string GetTitle()
	{
		List<CssNodeBase> elementsByTagName = FindByTagName("title");
		if (CollectionExtensions.IsNullOrEmpty(elementsByTagName))
		{
			return null;
		}
		// Only the first title found is checked; if it is not a TitleElement the result is null,
		// and later matches are not searched.
		TitleElement titleElement = elementsByTagName[0] as TitleElement;
		if (titleElement == null)
		{
			return null;
		}
		return titleElement.GetText();
	}

	public Encoding GetEncoding()
	{
		List<CssNodeBase> elementsByTagName = FindByTagName("meta");
		if (CollectionExtensions.IsNullOrEmpty(elementsByTagName))
		{
			return null;
		}
		// Likewise only the first meta element is consulted, so an encoding set on a later meta
		// element is not seen.
		MetaElement2 metaElement = elementsByTagName[0] as MetaElement2;
		if (metaElement == null)
		{
			return null;
		}
		return metaElement.GetEncoding();
	}
}
