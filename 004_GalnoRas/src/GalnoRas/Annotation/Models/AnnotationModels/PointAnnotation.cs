/*
 * Models a point annotation whose only own state is a bounding Rectangle, with the annotation type
 * fixed to Point in the constructor. Equality and hashing extend the AnnotationBase result with
 * Box, and Clone copies Box onto the base clone.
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
	public class PointAnnotation : AnnotationBase, IPointAnnotation, IBox, IEquatable<PointAnnotation>
	{
		private Rectangle _box;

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

		public PointAnnotation()
		{
			base.Type = AnnotationType.Point;
		}

		public bool Equals(PointAnnotation other)
		{
			if (other != null)
			{
				if ((object)this == other)
				{
					return true;
				}
				if (base.Equals(other) && Box.Equals(other.Box))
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
			return Equals((PointAnnotation)obj);
		}

		public override int GetHashCode()
		{
			// Mixes the base hash with the box hash using the same multiply-by-397-then-XOR step
			// as the other annotation models.
			return (base.GetHashCode() * 397) ^ Box.GetHashCode();
		}

		public override object Clone()
		{
			PointAnnotation obj = base.Clone() as PointAnnotation;
			if (obj == null)
			{
				// Falls back to a default instance when the base clone is not a PointAnnotation.
				return new PointAnnotation();
			}
			obj.Box = Box;
			return obj;
		}
	}
}
