/*
 * Exposes an HTML heading element to the comparison node interfaces. It casts the wrapped
 * Aspose.Html object to HTMLHeadingElement and reads or writes that object's properties. Each
 * accessor goes straight to the underlying element, so no value is cached here.
 */
using System;
using System.Collections.Generic;

internal sealed class HeadingElementNode : GalnoRas.Comparison.Html.Node.ComparisonHtmlCompositeNode, IElementNode, IComparisonContainer, IComparisonNode, System.Collections.IEnumerable, IIdentifiable, INamedTag
{
	/// <summary>
	/// The tag name accessors read and write the heading's Align property.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public string GetTagName()
	{
		return ((Aspose.Html.HTMLHeadingElement)GetAsposeObject()).Align;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetTagName(string value)
	{
		((Aspose.Html.HTMLHeadingElement)GetAsposeObject()).Align = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetId()
	{
		return ((Aspose.Html.HTMLElement)(Aspose.Html.HTMLHeadingElement)GetAsposeObject()).Id;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetId(string value)
	{
		((Aspose.Html.HTMLHeadingElement)GetAsposeObject()).Id = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetKey()
	{
		return ((Aspose.Html.HTMLElement)(Aspose.Html.HTMLHeadingElement)GetAsposeObject()).ClassName;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetKey(string value)
	{
		((Aspose.Html.HTMLElement)(Aspose.Html.HTMLHeadingElement)GetAsposeObject()).ClassName = value;
	}
}
