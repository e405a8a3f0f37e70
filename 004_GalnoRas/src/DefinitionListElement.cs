/*
 * Models an HTML dl element node that reports its tag name and content categories. ValidateChild
 * decides whether a proposed child may be appended, given the children already present. Script and
 * template children pass at once. Otherwise only div or dt/dd children are accepted, and the two
 * groups may not be mixed in one list.
 */
using System;

internal sealed class DefinitionListElement : ElementNode4
{
	// Constants
	public const string TagName = "dl";


	// Properties

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName2()
	{
		return TagName;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ContentCategories CreateWriter()
	{
		return ContentCategories.Flow;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.None;
	}


	// Methods
	public override OperationResult ValidateChild<T>(T childElement)
	{
		if (Validator.IsNull(childElement))
			throw new System.ArgumentNullException("childElement");

		// Checked before the type filter, so these two are allowed whatever other children exist,
		// and they are not counted below.
		if (childElement.GetType() == typeof(ScriptElement2) || childElement.GetName2() == "template")
			return OperationResult.Success;

		// These are exact type comparisons, so a subclass of these element types is rejected here,
		// even though the counting loop, which uses is, would count it.
		bool isDiv = childElement.GetType() == typeof(DivElement2);
		bool isTermOrDescription = (childElement.GetType() == typeof(DescriptionTermElement) || childElement.GetType() == typeof(DescriptionElement));
		if (isDiv == false && isTermOrDescription == false)
			return new OperationResult(string.Format("Specified element '{0}' with content category '{1}' cannot be a child of DL element", childElement.GetName2(), childElement.CreateWriter()));

		if (HasChildNodes() == false)
			return OperationResult.Success;

		int divCount = 0, termCount = 0;
		foreach (DocumentNode child in GetChildElements())
		{
			if (child is DivElement2)
				divCount++;
			else if (child is DescriptionTermElement || child is DescriptionElement)
				termCount++;
		}

		// Example: a list holding two dt children is asked to accept a div, giving divCount 0,
		// termCount 2 and isDiv true, so the third branch rejects it. The first branch fires only
		// when both groups are already present.
		if (divCount > 0 && termCount > 0)
			return new OperationResult(string.Format("Internal error — HTML element DL contains children of both DIV ({0}) and DT/DD ({1}) elements, while only one group is permitted", divCount, termCount));
		else if (divCount > 0 && isTermOrDescription)
			return new OperationResult(string.Format("Specified element '{0}' cannot be a child of DL element, because it already contains {1} DIV child(ren)", childElement.GetName2(), divCount));
		else if (termCount > 0 && isDiv)
			return new OperationResult(string.Format("Specified element '{0}' cannot be a child of DL element, because it already contains {1} DT/DD child(ren)", childElement.GetName2(), termCount));

		return OperationResult.Success;
	}

	protected internal override void AddChild(IStringAttributes attributes)
	{
	}

	public override DocumentNode CloneNode()
	{
		DefinitionListElement clone = new DefinitionListElement();
		// Only the two contexts are passed to CopyAttributes, and no child nodes are added here,
		// so the clone starts without children.
		NamedItemCollection2.CopyAttributes(GetContext(), clone.GetContext(), null);
		return clone;
	}
}
