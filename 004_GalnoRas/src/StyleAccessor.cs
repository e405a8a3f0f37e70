/*
 * Gives get and set access to the style declarations stored in an element's attribute collection.
 * Every access looks up the style attribute again, and that lookup may change the collection as it
 * goes.
 */
using System;
using System.Diagnostics;

internal struct StyleAccessor
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly AttributeCollection2 _attributes;

	internal StyleAccessor(AttributeCollection2 attributes)
	{
		_attributes = attributes;
	}

	/// <summary>
	/// Only the first attribute whose text equals "style", ignoring case, is handled. If it is not
	/// a StyleAttribute, it is removed. It is then replaced at the same index by an empty
	/// StyleAttribute, or dropped and null returned when TextDirectionHelper.IsWhiteSpaceOnly
	/// reports true for it.
	/// </summary>
	private StyleAttribute FindStyleAttribute()
	{
		StyleAttribute styleAttribute = null;
		for (int i = 0; i < _attributes.Count; i++)
		{
			IPrintable attribute = _attributes[i];
			if (!attribute.ToText().Equals("style", StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}
			styleAttribute = attribute as StyleAttribute;
			if (styleAttribute != null)
			{
				break;
			}
			_attributes.RemoveAt(i);
			if (TextDirectionHelper.IsWhiteSpaceOnly(attribute.__n277482b14d3a8dbbac98dfad()))
			{
				styleAttribute = null;
			}
			else
			{
				styleAttribute = new StyleAttribute();
				_attributes.Insert(i, styleAttribute);
			}
			break;
		}
		return styleAttribute;
	}

	public StyleAttribute GetStyleNode()
	{
		return FindStyleAttribute();
	}

	/// <summary>
	/// When no style attribute exists, an empty one is appended so that the returned block is
	/// always attached to the element.
	/// </summary>
	public DeclarationBlock GetDeclarations()
	{
		StyleAttribute styleAttribute = FindStyleAttribute();
		if (styleAttribute == null)
		{
			styleAttribute = new StyleAttribute();
			_attributes.Add(styleAttribute);
		}
		return styleAttribute.GetDeclarations();
	}

	/// <summary>
	/// A null value clears the existing declarations and never adds an attribute. A non-null value
	/// is copied into the existing block, so the attribute keeps its own block object.
	/// </summary>
	public void SetDeclarations(DeclarationBlock value)
	{
		StyleAttribute styleAttribute = FindStyleAttribute();
		if (styleAttribute == null)
		{
			if (value == null)
			{
				return;
			}
			styleAttribute = new StyleAttribute(value);
			_attributes.Add(styleAttribute);
		}
		else if (value == null)
		{
			styleAttribute.GetDeclarations().Clear();
		}
		else
		{
			styleAttribute.GetDeclarations().Clear();
			styleAttribute.GetDeclarations().InjectFrom(value, false);
		}
	}
}
