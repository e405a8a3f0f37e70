/*
 * Wraps one node of an editable document model and reads Aspose.Slides fill settings from its
 * attributes. Containers form a chain: the root is built from the first element child of the body,
 * each child gets a parent and a node, and presentation, slide and image lookups walk up the
 * parents until an override answers.
 */
using System;
using System.Collections.Generic;
using Aspose.Slides;
using GalnoRas.Editor;

internal abstract class FillFormatContainer
{
	internal ExportContext2 cachedContent;

	DocumentNode2 _node;

	FillFormatContainer _parentItem;

	protected FillFormatContainer(EditableDocument editableDocument)
	{
		var htmlElement = editableDocument.GetModel().GetBody().FirstChildElement() as ElementNode4;
		// The document is expected to be validated before this point, so a body without a first
		// element is treated as an internal error.
		if (htmlElement == null)
			throw new InvalidOperationException("Internal error - Invalid HTML is detected, while validator has not found the problem");
		SetNode((DocumentNode2)htmlElement);
	}
	protected FillFormatContainer(FillFormatContainer otherItem, DocumentNode2 element)
	{
		SetNode(element);
		SetParent(otherItem);
	}

	internal ElementNode4 GetElement()
	{
		return GetNode() as ElementNode4;
	}
	internal DocumentNode2 GetNode()
	{
		return _node;
	}

	void SetNode(DocumentNode2 element)
	{
		this._node = element;
	}

	internal FillType GetFillType()
	{
		IEquatableCssValue attr = ShapeFillAttribute.FillType.ResolveNode(GetElement());
		// A missing attribute yields -1 cast to the enum; an unparsable value yields 0, because
		// TryParse sets its out value to 0 on failure.
		var propertyOrdinal = -1;
		if (attr == null)
			return (FillType)propertyOrdinal;
		int.TryParse(attr.Value(), out propertyOrdinal);
		return (FillType)propertyOrdinal;

	}
	internal GradientShape GetGradientShape()
	{
		IEquatableCssValue attr = ShapeFillAttribute.GradientShape.ResolveNode(GetElement());
		var propertyOrdinal = -1;
		if (attr == null)
			return (GradientShape)propertyOrdinal;
		int.TryParse(attr.Value(), out propertyOrdinal);
		return (GradientShape)propertyOrdinal;
	}
	internal PatternStyle GetPatternStyle()
	{
		IEquatableCssValue attr = ShapeFillAttribute.GradientPatternStyle.ResolveNode(GetElement());
		var propertyOrdinal = -1;
		if (attr == null)
			return (PatternStyle)propertyOrdinal;
		int.TryParse(attr.Value(), out propertyOrdinal);
		return (PatternStyle)propertyOrdinal;
	}

	internal FillFormatContainer GetParent() { return this._parentItem; }
	void SetParent(FillFormatContainer item) { this._parentItem = item; }

	internal virtual IPresentation GetPresentation() { return GetParent().GetPresentation(); }
	internal virtual StyleSheet GetSlide() { return GetParent().GetSlide(); }
	internal virtual Dictionary<string, IPPImage> GetImages() { return GetParent().GetImages(); }
}
