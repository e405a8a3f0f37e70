/*
 * Models an optgroup element whose label and disabled flag live in fields and are copied into the
 * attribute collection by FinalizeElement. Children are limited to exactly OptionElement, and text
 * nodes are refused. FromAttributes and CloneNode both build the element from the label, set the
 * flag and copy every other attribute. They leave label and disabled for FinalizeElement to write.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class OptionGroupElement : ParentElement, IFinalizable {
	public const string TagName = "optgroup";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disabled;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string label;

	/// <summary>
	/// Goes through SetLabel, so a label rejected there also fails construction.
	/// </summary>
	internal OptionGroupElement(string label) {
		this.SetLabel(label);
	}

	public bool GetDisabled() {
		return disabled;
	}

	public void SetDisabled(bool value) {
		disabled = value;
	}

	public string GetLabel() {
		return label;
	}

	public void SetLabel(string value) {
		// Throws when TextDirectionHelper.IsWhiteSpaceOnly returns true for the value; otherwise
		// the label is stored as given.
		if (TextDirectionHelper.IsWhiteSpaceOnly(value))
		{
			throw new ArgumentException("Label cannot be NULL or empty string", "value");
		}
		label = value;
	}

	[SpecialName]
	public override string GetTagName() {
		return TagName;
	}

	[SpecialName]
	public override ElementCategory GetNodeType() {
		return ElementCategory.None;
	}

	[SpecialName]
	protected internal override ElementCategory ContentCategory() {
		return ElementCategory.None;
	}

	public override ErrorMessage ValidateChild<T>(T childElement) {
		if (ValueValidator.IsNull(childElement))
		{
			throw new ArgumentNullException("childElement");
		}
		// This is an exact type match, so a type derived from OptionElement is rejected as well.
		if (childElement.GetType() == typeof(OptionElement))
		{
			return ErrorMessage.Empty;
		}
		return new ErrorMessage(string.Format("Only OPTION element can be added as child to the OPTGROUP element, but not the specified '{0}' element with content category '{1}'", childElement.GetTagName(), childElement.GetNodeType()));
	}

	[SpecialName]
	public override bool AcceptsChildren() {
		return false;
	}

	public override ParentElement AppendText(string text) {
		throw new InvalidOperationException("This operation is permitted - OPTGROUP element cannot have child text nodes");
	}

	public override ParentElement PrependText(string text) {
		throw new InvalidOperationException("This operation is permitted - OPTGROUP element cannot have child text nodes");
	}

	public void FinalizeElement() {
		attributes.SetAttribute("label", label);
		// label is always rewritten first. When not disabled, a leftover disabled attribute is
		// removed; when disabled, the flag attribute is added or replaced.
		if (!disabled)
		{
			if (attributes.Contains("disabled"))
			{
				attributes.Remove("disabled");
				return;
			}
		}
		if (disabled)
		{
			attributes.AddOrReplace(new NamedFlag("disabled", true));
		}
	}

	protected internal override CssNodeBase CloneNode() {
		// label and disabled are carried over through the fields and left out of the attribute
		// copy; FinalizeElement writes them again.
		OptionGroupElement clone = new OptionGroupElement(label);
		clone.disabled = disabled;
		AttributeCollection2 source = GetAttributes();
		AttributeCollection2 target = clone.GetAttributes();
		string[] excluded = new string[] { "label", "disabled" };
		AttributeCollection2.CopyExcept(source, target, excluded);
		return clone;
	}

	internal static OptionGroupElement FromAttributes(AttributeCollection2 input) {
		if (input == null)
		{
			throw new ArgumentNullException("input");
		}
		string label = input.GetValue("label");
		if (label == null)
		{
			throw new ArgumentException(string.Format("Cannot find a mandatory 'label' attribute amongst {0} attribute(s) for creating the OPTGROUP element", input.Count), "input");
		}
		if (TextDirectionHelper.IsWhiteSpaceOnly(label))
		{
			throw new ArgumentException("Value of the mandatory 'label' attribute cannot be empty string or contain only whitespaces for creating the OPTGROUP element", "input");
		}
		OptionGroupElement element = new OptionGroupElement(label);
		string disabledValue = input.GetValue("disabled");
		if (disabledValue != null)
		{
			// Only the value disabled, in any letter case, sets the flag; a value of true or an
			// empty value leaves it false, and the raw attribute is not copied either way.
			if (string.Equals("disabled", disabledValue, StringComparison.OrdinalIgnoreCase))
			{
				element.SetDisabled(true);
			}
		}
		AttributeCollection2 target = element.GetAttributes();
		string[] excluded = new string[] { "label", "disabled" };
		AttributeCollection2.CopyExcept(input, target, excluded);
		return element;
	}
}
