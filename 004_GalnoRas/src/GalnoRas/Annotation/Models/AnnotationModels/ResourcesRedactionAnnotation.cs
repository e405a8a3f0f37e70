/*
 * Models a redaction annotation for resources whose only own field is a bounding Rectangle, with
 * the type set to ResourcesRedaction in the constructor. Equals requires both the base comparison
 * and Box to match, and GetHashCode mixes the two hashes. Clone copies Box onto the base clone, or
 * returns a new default instance when that clone is not of this type.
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
	public class ResourcesRedactionAnnotation : AnnotationBase, IResourcesRedactionAnnotation, IBox, IEquatable<ResourcesRedactionAnnotation>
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

		public ResourcesRedactionAnnotation()
		{
			base.Type = AnnotationType.ResourcesRedaction;
		}

		public bool Equals(ResourcesRedactionAnnotation other)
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
			// Requiring the exact runtime type keeps an instance of a subclass from comparing
			// equal to this class through the object overload.
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return Equals((ResourcesRedactionAnnotation)obj);
		}

		public override int GetHashCode()
		{
			return (base.GetHashCode() * 397) ^ Box.GetHashCode();
		}

		public override object Clone()
		{
			ResourcesRedactionAnnotation obj = base.Clone() as ResourcesRedactionAnnotation;
			if (obj == null)
			{
				return new ResourcesRedactionAnnotation();
			}
			obj.Box = Box;
			return obj;
		}
	}
}
