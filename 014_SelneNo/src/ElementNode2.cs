/*
 * Holds a group and a style, and gathers nested entries into an ObjectGroup by following the ids
 * in its integer values. AppendValues formats its values, writing only the first Direction2 by
 * description.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[Label]
internal sealed class ElementNode2 : CadValueBase
{
	private ElementGroup group;

	private Vector4 style;

	public ElementNode2()
	{
	}

	public Vector4 GetStyle()
	{
		return style;
	}

	public void SetStyle(Vector4 value)
	{
		style = value;
	}

	public ElementGroup GetGroup()
	{
		return group;
	}

	public void SetGroup(ElementGroup value)
	{
		group = value;
	}

	[SpecialName]
	public override string GetTypeKey()
	{
		return StringTable.GetString(1522944193);
	}

	/// <summary>
	/// Recurses depth-first through ids present in elements, matching exact types only.
	/// ElementNode2 ids go to GetChildIndices and ShapeElement objects to GetExtraChildren, and a
	/// repeated id is added again.
	/// </summary>
	public void CollectChildren(Dictionary<int, CadValueBase> elements, ObjectGroup objectGroup)
	{
		foreach (int id in GetIntValues())
		{
			if (elements.ContainsKey(id))
			{
				CadValueBase element = elements[id];
				if (element.GetType() == typeof(ElementNode2))
				{
					objectGroup.GetChildIndices().Add(id);
					((ElementNode2) element).CollectChildren(elements, objectGroup);
				}

				if (element.GetType() == typeof(ShapeElement))
				{
					objectGroup.GetExtraChildren().Add(element);
				}
			}
		}
	}

	/// <summary>
	/// Direction2 values after the first use a fixed table string instead. Null or empty results
	/// are skipped.
	/// </summary>
	protected override string AppendValues(string text, List<object> values)
	{
		var directionWritten = false;
		foreach (var value in values)
		{
			string formatted;
			if (value is Direction2)
			{
				if (!directionWritten)
				{
					formatted = EnumDescriptions.GetDescriptionOrName((Enum) value);
					directionWritten = true;
				}
				else
				{
					formatted = StringTable.GetString(1522679230);
				}
			}
			else
			{
				formatted = FormatValue(value);
			}

			if (!string.IsNullOrEmpty(formatted))
			{
				text += string.Format(StringTable.GetString(1523000472), (object) formatted);
			}
		}

		return text;
	}

	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}

		ElementNode2 other = obj as ElementNode2;
		if (other == null)
		{
			return false;
		}

		if (!object.Equals(group, other.group))
		{
			return false;
		}

		return style == other.style;
	}

	/// <summary>
	/// Hashing only the base stays consistent with Equals, because equal objects must first pass
	/// base.Equals.
	/// </summary>
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
