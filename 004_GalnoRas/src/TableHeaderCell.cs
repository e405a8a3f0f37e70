/*
 * Models the th table cell: it checks proposed children against content-category flags and can be
 * cloned or built from source attributes. ValidateChild reports rejected content as an
 * ErrorMessage and throws only for a null child. CloneNode and FromSource both handle row and
 * column spans through TableCellSpan, apart from the other attributes.
 */
using GalnoRas.Metadata.Logging;
using System;

sealed class TableHeaderCell : TableCellSpan
{
	public const string TagName = "th";

	public override string ElementName
	{ 
		get
		{
			return TagName;
		}
	}

	public override ErrorMessage ValidateChild<T>(T childElement)
	{
		if (ValueValidator.IsNull(childElement))
		{
			throw new ArgumentNullException("childElement");
		}

		// Checks run in order and the first failure wins: the child must carry the Flow flag and
		// must not carry Sectioning or Heading, so an element flagged both Flow and Sectioning
		// fails on the second check.
		if ((childElement.GetNodeType() & ElementCategory.Flow) != ElementCategory.Flow)
		{
			return new ErrorMessage(string.Format("Only flow content is permitted to be added as a child to the TH element, but not the specified '{0}' element with content category '{1}'", childElement.ElementName, childElement.GetNodeType()));
		}

		if ((childElement.GetNodeType() & ElementCategory.Sectioning) == ElementCategory.Sectioning)
		{
			return new ErrorMessage(string.Format("Sectioning content is prohibited to be descendants of the TH element, so specified '{0}' element with content category '{1}' can not be added as a child", childElement.ElementName, childElement.GetNodeType()));
		}

		if ((childElement.GetNodeType() & ElementCategory.Heading) == ElementCategory.Heading)
		{
			return new ErrorMessage(string.Format("Sectioning content is prohibited to be descendants of the TH element, so specified '{0}' element with content category '{1}' can not be added as a child", childElement.ElementName, childElement.GetNodeType()));
		}

		// Header and footer are matched by exact runtime type, so subclasses of those types pass.
		if (childElement.GetType() == typeof(HeaderElement))
		{
			return new ErrorMessage("HEADER element is prohibited to be descendant of the TH element");
		}

		if (childElement.GetType() ==  typeof(FooterElement2))
		{
			return new ErrorMessage("FOOTER element is prohibited to be descendant of the TH element");
		}

		return ErrorMessage.Empty;
	}

	protected internal override CssNodeBase CloneNode()
	{
		var clone = new TableHeaderCell {
			RowSpan = RowSpan,
			ColSpan = ColSpan
		};

		// Spans are already set through the initializer, so the span attribute names are left out
		// of the copy.
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), TableCellSpan.SpanAttributeNames);

		return clone;
	}

	internal static TableHeaderCell FromSource(AttributeCollection2 source)
	{
		var element = new TableHeaderCell();

		TableCellSpan.ReadSpanAttributes(element, source);

		return element;
	}
}
