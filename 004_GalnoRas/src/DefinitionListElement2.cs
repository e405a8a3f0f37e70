/*
 * Models the HTML dl element as flow content and decides whether a proposed child may be added,
 * returning an empty ErrorMessage to allow it or a message that explains the refusal.
 * ValidateChild accepts script and template children at once, rejects anything that is not div, dt
 * or dd, and then counts the existing children so that div groups and dt/dd children are never
 * mixed. CloneNode copies the attributes onto a new instance.
 */
using System;

internal sealed class DefinitionListElement2 : ParentElement
{
	public const string TagName = "dl";

	[System.Runtime.CompilerServices.SpecialName]
	public override string? GetTagName()
	{
		return "dl";
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ElementCategory GetNodeType()
	{
		return ElementCategory.Flow;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.None;
	}

	public override ErrorMessage ValidateChild<T>(T child)
	{
		if (ValueValidator.IsNull(child))
		{
			throw new ArgumentNullException("childElement");
		}
		// Script and template are accepted before the type check, whatever children are already
		// present.
		if (child.GetType() == typeof(ScriptElement) || child.GetTagName() == "template")
		{
			return ErrorMessage.Empty;
		}
		bool isDiv = child.GetType() == typeof(DivElement);
		// Exact type comparisons, so a subclass of these element types is not recognised here,
		// although the counting loop below uses is and does count such subclasses.
		bool isTermOrData = child.GetType() == typeof(DefinitionTermElement) || child.GetType() == typeof(DefinitionDataElement);
		if (!isDiv && !isTermOrData)
		{
			return new ErrorMessage($"Specified element '{child.GetTagName()}' with content category '{child.GetNodeType()}' cannot be a child of DL element");
		}
		// An empty list accepts any div, dt or dd as its first child.
		if (!HasChildren())
		{
			return ErrorMessage.Empty;
		}
		int divCount = 0;
		int termOrDataCount = 0;
		foreach (CssNodeBase item in Elements())
		{
			if (item is DivElement)
			{
				divCount++;
			}
			else if (item is DefinitionTermElement || item is DefinitionDataElement)
			{
				termOrDataCount++;
			}
		}
		// A list that already mixes both groups is reported whatever the new child is.
		if (divCount > 0 && termOrDataCount > 0)
		{
			return new ErrorMessage($"Internal error — HTML element DL contains children of both DIV ({divCount}) and DT/DD ({termOrDataCount}) elements, while only one group is permitted");
		}
		// Example: a dl holding two div children refuses a new dt with a message that cites 2 DIV
		// children.
		if (divCount > 0 && isTermOrData)
		{
			return new ErrorMessage($"Specified element '{child.GetTagName()}' cannot be a child of DL element, because it already contains {divCount} DIV child(ren)");
		}
		if (termOrDataCount > 0 && isDiv)
		{
			return new ErrorMessage($"Specified element '{child.GetTagName()}' cannot be a child of DL element, because it already contains {termOrDataCount} DT/DD child(ren)");
		}
		return ErrorMessage.Empty;
	}

	protected internal override CssNodeBase CloneNode()
	{
		DefinitionListElement2 clone = new DefinitionListElement2();
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
		return clone;
	}
}
