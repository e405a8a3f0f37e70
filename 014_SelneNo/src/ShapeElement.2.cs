/*
 * Route shape element that, after base parsing, takes an owner vector from floats 0 to 2, a colour
 * from floats 3 to 5 and the line width from float 6. The label is the fifth string when present,
 * otherwise the description of the third Direction2 in the values list. AppendValues also formats
 * that third Direction2 by its description, and equality adds label, width and colour to the base
 * check.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class ShapeElement : RouteShapeBase
{
	public RevolvedSurfaceEntity GetStyle()
	{
		return this.style;
	}

	public void SetStyle(RevolvedSurfaceEntity value)
	{
		this.style = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public float GetLineWidth()
	{
		return this.lineWidth;
	}

	public Vector4 GetColor()
	{
		return this.color;
	}

	public override string ElementName
	{
		get
		{
			return StringTable.GetString(1522664022);
		}
	}

	public override void ParseParameters(string name, List<int> integers, List<float> floats, List<string> strings)
	{
		base.ParseParameters(name, integers, floats, strings);
		// floats must hold at least seven entries, or the list indexer throws
		// ArgumentOutOfRangeException.
		this.SetOwner(new Vector4(floats[0], floats[1], floats[2], 1.0));
		this.color = new Vector4(floats[3], floats[4], floats[5], 1.0);
		this.lineWidth = floats[6];
		if (strings.Count > 4)
		{
			this.label = strings[4];
			return;
		}
		if (this.values != null)
		{
			List<object> directions = this.values.FindAll(item => item is Direction2);
			if (directions.Count > 2)
			{
				this.label = EnumDescriptions.GetDescriptionOrName((Direction2)directions[2]);
			}
		}
	}

	protected override string AppendValues(string text, List<object> items)
	{
		int directionIndex = 0;
		foreach (object item in items)
		{
			string value;
			// directionIndex counts only Direction2 items, so the third one is described; empty
			// results are not appended.
			if (item is Direction2 && directionIndex++ == 2)
			{
				value = EnumDescriptions.GetDescriptionOrName((Direction2)item);
			}
			else
			{
				value = this.FormatValue(item);
			}
			if (!string.IsNullOrEmpty(value))
			{
				text += string.Format(StringTable.GetString(1523000472), value);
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
		ShapeElement other = obj as ShapeElement;
		if (other == null)
		{
			return false;
		}
		return this.label == other.label && this.lineWidth == other.lineWidth && this.color == other.color;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	private string label;

	private float lineWidth;

	private Vector4 color;

	private RevolvedSurfaceEntity style;
}
