/*
 * Describes an element that takes no text children and whose child check admits only table rows
 * and elements derived directly from CitedTimeElement.
 */
using System;

internal abstract class RestrictedChildElement : ParentElement
{
	public override ElementCategory GetNodeType()
	{
		return ElementCategory.None;
	}

	protected internal override ElementCategory ContentCategory
	{
		get
		{
			return ElementCategory.None;
		}
	}

	public override ErrorMessage ValidateChild<T>(T childElement)
	{
		if (ValueValidator.IsNull(childElement))
		{
			throw new ArgumentNullException("childElement");
		}
		// Types are compared exactly, so a subclass of TableRowElement, or a class two levels
		// below CitedTimeElement, is rejected with an error message rather than an exception.
		if (childElement.GetType() != typeof(TableRowElement) && childElement.GetType().BaseType != typeof(CitedTimeElement))
		{
			return new ErrorMessage(string.Format("Only TR element or transparent element can be added as a child to this '{0}' element, but not '{1}'", TagName, childElement.TagName));
		}
		return ErrorMessage.Empty;
	}

	public override bool AcceptsChildren
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Text is never allowed, and both text methods throw for every input.
	/// </summary>
	public override ParentElement AppendText(string text)
	{
		throw new InvalidOperationException(string.Format("Prepending a child text node is permitted - {0} element cannot have child text nodes", TagName));
	}

	public override ParentElement PrependText(string text)
	{
		throw new InvalidOperationException(string.Format("Appending a child text node is permitted - {0} element cannot have child text nodes", TagName));
	}
}
