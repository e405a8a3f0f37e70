/*
 * Holds the position, size, transform, unit, name, visibility and bounds of an element whose
 * values come from its owner node's property map. ParseAttributes walks the properties once and
 * sets each field whose attribute name matches; lengths go through the unit converter against the
 * viewport size. Clone, ToMatrix and ApplyTransform then work on the parsed values.
 */
using System;
using System.Collections.Generic;

[Configuration(FormatKind.Serializable)]
internal sealed class ElementStyle
{
	/// <summary>
	/// Only the owner field is marked for serialization; the other values are marked through their
	/// properties.
	/// </summary>
	[Serialized]
	private ConfigNode _owner;

	private Transform2D _transform;

	private float _left;

	private float _top;

	private float _width;

	private float _height;

	private string _unit;

	private string _label;

	private bool _isVisible;

	private string _name;

	private System.Drawing.RectangleF _bounds;

	/// <summary>
	/// The parameterless constructor leaves every field, including the owner, at its default.
	/// </summary>
	[DefaultConstructor]
	private ElementStyle()
	{
	}

	public ElementStyle(ConfigNode owner)
	{
		this._owner = owner;
	}

	[Serialized]
	public Transform2D Transform
	{
		get { return this._transform; }
		set { this._transform = value; }
	}

	[Serialized]
	public float Left
	{
		get { return this._left; }
		private set { this._left = value; }
	}

	[Serialized]
	public float Top
	{
		get { return this._top; }
		private set { this._top = value; }
	}

	[Serialized]
	public float Width
	{
		get { return this._width; }
		private set { this._width = value; }
	}

	[Serialized]
	public float Height
	{
		get { return this._height; }
		private set { this._height = value; }
	}

	[Serialized]
	public string Unit
	{
		get { return this._unit; }
		private set { this._unit = value; }
	}

	[Serialized]
	public string Label
	{
		get { return this._label; }
		private set { this._label = value; }
	}

	[Serialized]
	public bool IsVisible
	{
		get { return this._isVisible; }
		private set { this._isVisible = value; }
	}

	[Serialized]
	public string Name
	{
		get { return this._name; }
		private set { this._name = value; }
	}

	[Serialized]
	public System.Drawing.RectangleF Bounds
	{
		get { return this._bounds; }
		set { this._bounds = value; }
	}

	public ConfigNode GetOwner()
	{
		return this._owner;
	}

	public void ParseAttributes(TransformParser transformParser, UnitConverter unitConverter, System.Drawing.SizeF viewportSize)
	{
		foreach (KeyValuePair<string, string> attribute in this._owner.Properties)
		{
			// The try is per attribute, so a bad value is logged and skipped while earlier and
			// later attributes still take effect.
			try
			{
				string value = attribute.Value.ToString();
				string name = attribute.Key.ToString();
				// The x and y attributes become Left and Top; width and height each accept two
				// attribute names below.
				if (name == "x")
				{
					this.Left = unitConverter.ParseLength(value, name, this._owner, viewportSize, false);
				}
				else if (name == "y")
				{
					this.Top = unitConverter.ParseLength(value, name, this._owner, viewportSize, false);
				}
				else if (name == StringTable.GetString(1522931532))
				{
					this.Transform = MatrixConverter.FromMatrix(transformParser.BuildMatrix(value));
				}
				else if (name == StringTable.GetString(1522559551) || name == StringTable.GetString(1522934845))
				{
					this.Width = unitConverter.ParseLength(value, name, this._owner, viewportSize, false);
				}
				else if (name == StringTable.GetString(1522559510) || name == StringTable.GetString(1522935915))
				{
					this.Height = unitConverter.ParseLength(value, name, this._owner, viewportSize, false);
				}
				else if (name == StringTable.GetString(1522944343) || name == StringTable.GetString(1522718211))
				{
					// The unit value is stored with one table substring removed.
					this.Unit = value.Replace(StringTable.GetString(1522945851), string.Empty);
				}
				else if (name == StringTable.GetString(1522935181))
				{
					// Visibility is true only for two exact table strings; any other value for
					// this attribute sets it to false.
					this.IsVisible = value == StringTable.GetString(1522927486) || value == StringTable.GetString(1522927411);
				}
				else if (name == StringTable.GetString(1522945840))
				{
					this.Name = value;
				}
				else if (name == StringTable.GetString(1523534920))
				{
					// A bounds value that cannot be parsed as floats yields RectangleF.Empty.
					this.Bounds = ParseRectangle(value);
				}
			}
			catch (Exception ex)
			{
				ErrorLogger2.Log(ex);
			}
		}
	}

	public ElementStyle Clone()
	{
		// The copy shares the owner node but gets its own clone of Transform, so changing one
		// copy's transform leaves the other unchanged.
		ElementStyle copy = new ElementStyle(this._owner);
		if (this.Transform != null)
		{
			copy.Transform = this.Transform.Clone();
		}
		copy.Bounds = this.Bounds;
		copy.Height = this.Height;
		copy.Width = this.Width;
		copy.Left = this.Left;
		copy.Top = this.Top;
		copy.Label = this.Label;
		copy.Unit = this.Unit;
		copy.IsVisible = this.IsVisible;
		copy.Name = this.Name;
		return copy;
	}

	public Transform2D ToMatrix()
	{
		// The stored Transform is cloned before Translate is applied, so it is left unchanged;
		// with no transform, a new Transform2D is used.
		Transform2D matrix = this.Transform == null ? new Transform2D() : this.Transform.Clone();
		matrix.Translate(this.Left, this.Top);
		return matrix;
	}

	public System.Drawing.RectangleF ApplyTransform(System.Drawing.RectangleF rectangle)
	{
		// With no transform set, the rectangle is returned unchanged.
		if (this.Transform != null)
		{
			return this.Transform.TransformRectangle(rectangle);
		}
		return rectangle;
	}

	private static System.Drawing.RectangleF ParseRectangle(string value)
	{
		float[] values;
		if (!XmlMetadataParser.TryParseFloatValues(value, out values))
		{
			return System.Drawing.RectangleF.Empty;
		}
		// The first four parsed numbers become X, Y, width and height; for example, values 0, 0,
		// 100 and 50 give a 100 by 50 rectangle at the origin.
		return new System.Drawing.RectangleF(values[0], values[1], values[2], values[3]);
	}
}
