/*
 * Models an HTML label element whose optional 'for' value lives in its own field, is null when
 * absent, and is checked as an identifier on construction and on set. FinalizeElement copies that
 * field into the attribute collection, or removes the attribute, so the attributes only match the
 * field after it runs. Cloning and building from attributes copy every attribute except 'for',
 * which goes through the constructor instead.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Defines LABEL element, represents a caption for an item in a user interface.
/// </summary>
internal sealed class LabelElement : ParentElement, IFinalizable
{
	public const string TagName = "label";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string forValue;

	internal LabelElement(string forValue)
	{
		if (forValue != null && !CssIdentifiers.IsValidIdentifier(forValue, true))
		{
			throw new System.ArgumentException(string.Format("Specified 'for' value '{0}' is not a valid ID value", forValue), "forValue");
		}
		this.forValue = forValue;
	}

	public string GetForValue()
	{
		return this.forValue;
	}

	public void SetForValue(string value)
	{
		if (value == null)
		{
			this.forValue = null;
		}
		else
		{
			if (!CssIdentifiers.IsValidIdentifier(value, true))
			{
				throw new System.ArgumentException(string.Format("Specified 'for' value '{0}' is not a valid ID value", value), "value");
			}
			this.forValue = value;
		}
	}

	public override string GetTagName()
	{
		return TagName;
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.Flow | ElementCategory.Phrasing | ElementCategory.Interactive | ElementCategory.FormAssociated;
	}

	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.Phrasing;
	}

	public override ErrorMessage ValidateChild<T>(T childElement)
	{
		if (ValueValidator.IsNull(childElement))
		{
			throw new System.ArgumentNullException("childElement");
		}
		// Only the exact LabelElement type is refused, and it is refused with an error message
		// rather than an exception; other children fall through to the base rules.
		if (childElement.GetType() == typeof(LabelElement))
		{
			return new ErrorMessage("Specified LABEL element cannot be a child of this LABEL element");
		}
		return base.ValidateChild<T>(childElement);
	}

	public void FinalizeElement()
	{
		if (this.forValue != null)
		{
			this.attributes.SetAttribute("for", this.forValue);
			return;
		}
		// With no field value the attribute is removed, so a 'for' set directly on the collection
		// does not survive finalization.
		this.attributes.Remove("for");
	}

	protected internal override CssNodeBase CloneNode()
	{
		LabelElement result = new LabelElement(this.forValue);
		// 'for' is skipped because the constructor already carries it in the field.
		AttributeCollection2.CopyExcept(this.GetAttributes(), result.GetAttributes(), new string[]
		{
			"for"
		});
		return result;
	}

	internal static LabelElement FromAttributes(AttributeCollection2 input)
	{
		if (input == null)
		{
			throw new System.ArgumentNullException("input");
		}
		// An invalid 'for' in the input makes the constructor throw ArgumentException.
		LabelElement result = new LabelElement(input.GetValue("for"));
		AttributeCollection2.CopyExcept(input, result.GetAttributes(), new string[]
		{
			"for"
		});
		return result;
	}
}
