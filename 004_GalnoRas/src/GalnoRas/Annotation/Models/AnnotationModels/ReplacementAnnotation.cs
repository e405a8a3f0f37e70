/*
 * Models a text replacement annotation with font colour and size, background colour, opacity, a
 * point list and the replacement text, on top of AnnotationBase. The constructor sets the type to
 * TextReplacement. Equals and GetHashCode both start from the base result and add local fields.
 * Clone builds on the base clone, copies some of the fields and gives the clone its own Points
 * list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;

namespace GalnoRas.Annotation.Models.AnnotationModels
{
	[Serializable]
	[ComVisible(false)]
	public class ReplacementAnnotation : AnnotationBase, IReplacementAnnotation, IFontColor, IFontSize, IBackgroundColor, IOpacity, IPoints, ITextToReplace, IEquatable<ReplacementAnnotation>
	{
		private int? _fontColor;

		private int? _backgroundColor;

		private double? _fontSize;

		private double? _opacity;

		private List<Point> _points;

		private string _textToReplace;

		public int? FontColor
		{
			get
			{
				return _fontColor;
			}
			set
			{
				_fontColor = value;
			}
		}

		public int? BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				_backgroundColor = value;
			}
		}

		public double? FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				_fontSize = value;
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

		public List<Point> Points
		{
			get
			{
				return _points;
			}
			set
			{
				_points = value;
			}
		}

		public string TextToReplace
		{
			get
			{
				return _textToReplace;
			}
			set
			{
				_textToReplace = value;
			}
		}

		public ReplacementAnnotation()
		{
			base.Type = AnnotationType.TextReplacement;
		}

		public bool Equals(ReplacementAnnotation other)
		{
			if (other != null)
			{
				if ((object)this == other)
				{
					return true;
				}
				// Lists go through Point.PointListsEqual and Opacity through Nullable.Equals,
				// under which two nulls or two NaN values compare equal.
				if (base.Equals(other) && FontColor == other.FontColor && BackgroundColor == other.BackgroundColor && Nullable.Equals(Opacity, other.Opacity) && Point.PointListsEqual(Points, other.Points) && TextToReplace == other.TextToReplace)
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
			return Equals((ReplacementAnnotation)obj);
		}

		public override int GetHashCode()
		{
			// Points contribute only their Count. A null list or a null TextToReplace contributes
			// 0, so the hash stays defined when these fields are empty.
			return (((((((((base.GetHashCode() * 397) ^ FontColor.GetHashCode()) * 397) ^ BackgroundColor.GetHashCode()) * 397) ^ Opacity.GetHashCode()) * 397) ^ ((Points != null) ? Points.Count : 0)) * 397) ^ ((TextToReplace != null) ? TextToReplace.GetHashCode() : 0);
		}

		public override object Clone()
		{
			ReplacementAnnotation obj = base.Clone() as ReplacementAnnotation;
			if (obj == null)
			{
				return new ReplacementAnnotation();
			}
			obj.Opacity = Opacity;
			obj.TextToReplace = TextToReplace;
			obj.FontColor = FontColor;
			// A new List is built from the clone's Points, so adding or removing points on the
			// clone leaves the list it was copied from unchanged; a null list stays null.
			obj.Points = (obj.Points != null) ? new List<Point>(obj.Points) : null;
			return obj;
		}
	}
}
