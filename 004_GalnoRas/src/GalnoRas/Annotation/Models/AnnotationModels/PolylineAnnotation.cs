/*
 * Models a polyline annotation that holds a bounding box, opacity, pen colour, pen style, pen
 * width and an SVG path string alongside the shared AnnotationBase state. The constructor sets the
 * type to Polyline. Equals compares every local field after the base comparison, and GetHashCode
 * folds the same fields into one value. Clone copies all six fields onto the instance returned by
 * the base clone.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;

namespace GalnoRas.Annotation.Models.AnnotationModels
{
	[Serializable]
	[ComVisible(false)]
	public class PolylineAnnotation : AnnotationBase, IPolylineAnnotation, IBox, IOpacity, IPenColor, IPenStyle, IPenWidth, ISvgPath, IEquatable<PolylineAnnotation>
	{
		private Rectangle _box;

		private double? _opacity;

		private int? _penColor;

		private PenStyle? _penStyle;

		private byte? _penWidth;

		private string _svgPath;

		public Rectangle Box
		{
			get
			{
				return _box;
			}
			set
			{
				_box = value;
			}
		}

		public double? Opacity
		{
			get
			{
				return _opacity;
			}
			set
			{
				_opacity = value;
			}
		}

		public int? PenColor
		{
			get
			{
				return _penColor;
			}
			set
			{
				_penColor = value;
			}
		}

		public PenStyle? PenStyle
		{
			get
			{
				return _penStyle;
			}
			set
			{
				_penStyle = value;
			}
		}

		public byte? PenWidth
		{
			get
			{
				return _penWidth;
			}
			set
			{
				_penWidth = value;
			}
		}

		public string SvgPath
		{
			get
			{
				return _svgPath;
			}
			set
			{
				_svgPath = value;
			}
		}

		public PolylineAnnotation()
		{
			base.Type = AnnotationType.Polyline;
		}

		public bool Equals(PolylineAnnotation other)
		{
			if (other != null)
			{
				if ((object)this == other)
				{
					return true;
				}
				// Opacity uses Nullable.Equals, so null matches null and NaN matches NaN. The
				// other nullable fields use lifted ==, which is true for two nulls and false for a
				// null against a value.
				if (base.Equals(other) && Box.Equals(other.Box) && Nullable.Equals(Opacity, other.Opacity) && PenColor == other.PenColor && this.PenStyle == other.PenStyle && PenWidth == other.PenWidth && SvgPath == other.SvgPath)
				{
					return true;
				}
			}
			return false;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if ((object)this == obj)
			{
				return true;
			}
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return Equals((PolylineAnnotation)obj);
		}

		public override int GetHashCode()
		{
			// Each step multiplies the running hash by 397 and XORs in the next field, and a null
			// SvgPath or null nullable adds 0. For example, a base hash of 1 and a box hash of 2
			// give 1*397 ^ 2 = 399 before Opacity is mixed in.
			return (((((((((((base.GetHashCode() * 397) ^ Box.GetHashCode()) * 397) ^ Opacity.GetHashCode()) * 397) ^ PenColor.GetHashCode()) * 397) ^ this.PenStyle.GetHashCode()) * 397) ^ PenWidth.GetHashCode()) * 397) ^ ((SvgPath == null) ? 0 : SvgPath.GetHashCode());
		}

		public override object Clone()
		{
			PolylineAnnotation obj = base.Clone() as PolylineAnnotation;
			if (obj == null)
			{
				return new PolylineAnnotation();
			}
			obj.Opacity = Opacity;
			obj.Box = Box;
			obj.SvgPath = SvgPath;
			obj.PenColor = PenColor;
			obj.PenStyle = this.PenStyle;
			obj.PenWidth = PenWidth;
			return obj;
		}
	}
}
