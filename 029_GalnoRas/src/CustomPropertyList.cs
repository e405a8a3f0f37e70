/*
 * Wraps a declaration list and manages its single entry whose ToCss text is "style"
 * (case-insensitive), treating it as a ClassList of names. Every lookup goes through FindStyle,
 * which normalises that entry in place, so even the getters can change the wrapped list. Only the
 * first matching entry is ever read, replaced or removed.
 */
using System;
using System.Collections.Generic;

internal struct CustomPropertyList
{
	private readonly DeclarationList declarations;

	internal CustomPropertyList(DeclarationList declarations)
	{
		this.declarations = declarations;
	}

	/// <summary>
	/// When the match is not yet a ClassList it is removed. If its value text is blank it stays
	/// removed and null is returned; otherwise a ClassList parsed from that text is inserted at the
	/// same index, keeping the declaration order.
	/// </summary>
	private ClassList FindStyle()
	{
		ClassList style = null;
		for (int i = 0; i < declarations.Count; i++)
		{
			ICssNode node = declarations[i];
			if (node.ToCss().Equals("style", StringComparison.OrdinalIgnoreCase))
			{
				style = node as ClassList;
				if (style == null)
				{
					declarations.RemoveAt(i);
					if (TextFlow.IsBlank(node.GetValueText()))
					{
						style = null;
						break;
					}
					style = new ClassList(node.GetValueText(), false);
					declarations.Insert(i, style);
				}
				break;
			}
		}
		return style;
	}

	public ClassList GetCustomProperty()
	{
		return FindStyle();
	}

	public int GetCustomPropertyLength()
	{
		ClassList style = FindStyle();
		if (style == null)
		{
			return 0;
		}
		return style.Count();
	}

	/// <summary>
	/// Removes the first style entry and puts the new value at its old index, or appends it when
	/// there was none; a null value only removes.
	/// </summary>
	public void SetCustomProperty(ClassList value)
	{
		int index = -1;
		for (int i = 0; i < declarations.Count; i++)
		{
			if (declarations[i].ToCss().Equals("style", StringComparison.OrdinalIgnoreCase))
			{
				index = i;
				declarations.RemoveAt(i);
				break;
			}
		}
		if (value != null)
		{
			if (index > -1)
			{
				declarations.Insert(index, value);
			}
			else
			{
				declarations.Add(value);
			}
		}
	}

	public string GetCustomPropertyValue(bool throwIfMissing)
	{
		ClassList style = FindStyle();
		if (style == null)
		{
			if (!throwIfMissing)
			{
				return null;
			}
			throw new KeyNotFoundException("'style' is not found.");
		}
		return style.GetValueText();
	}

	public string GetCustomPropertyValueFromList(bool throwOnError, string[] excluded)
	{
		ClassList style = FindStyle();
		if (style == null)
		{
			if (throwOnError)
			{
				throw new InvalidOperationException("The 'style' is not defined.");
			}
			return null;
		}
		if (style.Count() == 0)
		{
			if (throwOnError)
			{
				throw new InvalidOperationException("The CSS style definition is empty.");
			}
			return null;
		}
		// Returns the lookup's result as is; when it is null, throwOnError decides between an
		// exception and a null return.
		string text = style.FindFirstNotIn(false, excluded);
		if (text == null)
		{
			if (throwOnError)
			{
				throw new InvalidOperationException(string.Format("Invalid style definition: {0}", style.Count()));
			}
			return null;
		}
		return text;
	}

	public bool HasCustomProperty(string name)
	{
		if (TextFlow.IsBlank(name))
		{
			throw new ArgumentException("Property name must not be empty.", "name");
		}
		ClassList style = FindStyle();
		if (style == null)
		{
			return false;
		}
		return style.Contains(name);
	}

	/// <summary>
	/// A blank name throws. With no style entry, one is created from the name alone and true is
	/// returned; otherwise the result of TryAdd on the existing list is passed back.
	/// </summary>
	public bool AddOrUpdateCustomProperty(string name)
	{
		if (TextFlow.IsBlank(name))
		{
			throw new ArgumentException(string.Format("Declaration not found: {0}", name), "name");
		}
		ClassList style = FindStyle();
		if (style == null)
		{
			SetCustomProperty(new ClassList(name, false));
			return true;
		}
		return style.TryAdd(name);
	}

	public bool RemoveCustomProperty()
	{
		for (int i = 0; i < declarations.Count; i++)
		{
			if (declarations[i].ToCss().Equals("style", StringComparison.OrdinalIgnoreCase))
			{
				declarations.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
