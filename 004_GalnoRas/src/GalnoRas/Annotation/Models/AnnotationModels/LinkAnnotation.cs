/*
 * Models a link annotation that adds font and background colours, opacity, a list of points and a
 * URL to the shared annotation state held by AnnotationBase. The constructor fixes the annotation
 * type to Link. The two Equals overloads and GetHashCode combine the base result with the local
 * fields. Clone starts from the base clone and then copies local values onto it.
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
	public class LinkAnnotation : AnnotationBase, ILinkAnnotation, IFontColor, IBackgroundColor, IOpacity, IPoints, IUrl, IEquatable<LinkAnnotation>
	{
		private int? _fontColor;

		private int? _backgroundColor;

		private double? _opacity;

		private List<Point> _points;

		private string _url;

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

		public string Url
		{
			get
			{
				return _url;
			}
			set
			{
				_url = value;
			}
		}

		public LinkAnnotation()
		{
			base.Type = AnnotationType.Link;
		}

		public bool Equals(LinkAnnotation other)
		{
			if (other != null)
			{
				if ((object)this == other)
				{
					return true;
				}
				// Opacity goes through Nullable.Equals, so two nulls match and two NaN values
				// count as equal, unlike the lifted == used for the int? fields; Points are
				// compared by Point.PointListsEqual.
				if (base.Equals(other) && FontColor == other.FontColor && BackgroundColor == other.BackgroundColor && Nullable.Equals(Opacity, other.Opacity) && Point.PointListsEqual(Points, other.Points) && Url == other.Url)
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
			// Requiring the exact runtime type means an instance of a derived class never equals a
			// plain LinkAnnotation through this overload.
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return Equals((LinkAnnotation)obj);
		}

		public override int GetHashCode()
		{
			// Points add only their count, so lists of the same length give the same contribution
			// whatever their contents; a null list or a null Url adds 0.
			return (((((((base.GetHashCode() * 397) ^ FontColor.GetHashCode()) * 397) ^ Opacity.GetHashCode()) * 397) ^ ((Points != null) ? Points.Count : 0)) * 397) ^ ((Url != null) ? Url.GetHashCode() : 0);
		}

		public override object Clone()
		{
			LinkAnnotation obj = base.Clone() as LinkAnnotation;
			if (obj == null)
			{
				return new LinkAnnotation();
			}
			obj.Opacity = Opacity;
			obj.Url = Url;
			obj.FontColor = FontColor;
			obj.Points = (obj.Points != null) ? new List<Point>(obj.Points) : null;
			return obj;
		}
	}
}
