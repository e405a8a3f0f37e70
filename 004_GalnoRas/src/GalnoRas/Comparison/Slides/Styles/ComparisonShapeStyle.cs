/*
 * Exposes a shape's outline, fill and size as comparable values that read and write the shape
 * directly. The outline getters guard against a missing LineFormat and against exceptions while
 * reading it, returning an empty dash style, zero width or the shape's fill colour instead. The
 * line setters skip the write when there is no LineFormat.
 */
using System;
using System.Drawing;
using Aspose.Slides;
namespace GalnoRas.Comparison.Slides.Styles
{
	internal class ComparisonShapeStyle : ComparisonStyleBase
	{
		private readonly IShape _shape;

		public string DashStyle
		{
			get
			{
				// Any exception while reading the line format is swallowed, so a comparison can go
				// on with an empty name.
				try
				{
					if (_shape.LineFormat != null)
					{
						return _shape.LineFormat.DashStyle.ToString();
					}
					return string.Empty;
				}
				catch
				{
					return string.Empty;
				}
			}
			set
			{
				_shape.LineFormat.DashStyle = (Aspose.Slides.LineDashStyle)Enum.Parse(typeof(Aspose.Slides.LineDashStyle), value);
			}
		}

		public Color FillColor
		{
			get
			{
				return _shape.FillFormat.SolidFillColor.Color;
			}
			set
			{
				_shape.FillFormat.SolidFillColor.Color = value;
			}
		}

		public string FillType
		{
			get
			{
				return _shape.FillFormat.FillType.ToString();
			}
			set
			{
				_shape.FillFormat.FillType = (Aspose.Slides.FillType)Enum.Parse(typeof(Aspose.Slides.FillType), value);
			}
		}

		public float Height
		{
			get
			{
				return _shape.Height;
			}
			set
			{
				_shape.Height = value;
			}
		}

		public Color LineColor
		{
			get
			{
				try
				{
					if (_shape.LineFormat != null)
					{
						return _shape.LineFormat.FillFormat.SolidFillColor.Color;
					}
					// Without a line format, the line colour is reported as the shape's fill
					// colour, so two outline-less shapes compare by their fill.
					return FillColor;
				}
				catch
				{
					return FillColor;
				}
			}
			set
			{
				// The write is dropped when the shape has no line format.
				if (_shape.LineFormat != null)
				{
					_shape.LineFormat.FillFormat.SolidFillColor.Color = value;
				}
			}
		}

		public double LineWidth
		{
			get
			{
				try
				{
					if (_shape.LineFormat != null)
					{
						return _shape.LineFormat.Width;
					}
					return 0.0;
				}
				catch
				{
					return 0.0;
				}
			}
			set
			{
				if (_shape.LineFormat != null)
				{
					_shape.LineFormat.Width = value;
				}
			}
		}

		public float Width
		{
			get
			{
				return _shape.Width;
			}
			set
			{
				_shape.Width = value;
			}
		}

		internal ComparisonShapeStyle(IShape shape)
		{
			_shape = shape;
		}
	}
}
