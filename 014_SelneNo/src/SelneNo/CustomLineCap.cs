/*
 * Describes a custom line cap as a fill path, a stroke path, a base cap, a base inset, a stroke
 * join and a width scale. Each of these can be changed through a read-write property. Equality and
 * hashing both use all six fields, so two separate instances with the same contents count as
 * equal.
 */
using System;

namespace SelneNo
{
    [Serializable]
    public class CustomLineCap
    {
        private GraphicsPath fillPath;
        private GraphicsPath strokePath;
        private LineCap baseCap;
        private float baseInset;
        private LineJoin strokeJoin;
        private float widthScale;

        /// <summary>
        /// StrokeJoin and WidthScale are not set here, so they start at the enum's zero value and 0
        /// until they are assigned through their properties.
        /// </summary>
        public CustomLineCap(GraphicsPath fillPath, GraphicsPath strokePath, LineCap baseCap, float baseInset)
        {
            this.fillPath = fillPath;
            this.strokePath = strokePath;
            this.baseCap = baseCap;
            this.baseInset = baseInset;
        }

        public GraphicsPath FillPath
        {
            get
            {
                return this.fillPath;
            }
            set
            {
                this.fillPath = value;
            }
        }
        public GraphicsPath StrokePath
        {
            get
            {
                return this.strokePath;
            }
            set
            {
                this.strokePath = value;
            }
        }
        public LineJoin StrokeJoin
        {
            get
            {
                return this.strokeJoin;
            }
            set
            {
                this.strokeJoin = value;
            }
        }
        public LineCap BaseCap
        {
            get
            {
                return this.baseCap;
            }
            set
            {
                this.baseCap = value;
            }
        }
        public float BaseInset
        {
            get
            {
                return this.baseInset;
            }
            set
            {
                this.baseInset = value;
            }
        }
        public float WidthScale
        {
            get
            {
                return this.widthScale;
            }
            set
            {
                this.widthScale = value;
            }
        }

        /// <summary>
        /// The runtime types must match exactly, so an instance of a derived class never equals a
        /// plain CustomLineCap even when every field matches. The field-by-field check is done by
        /// the protected overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((CustomLineCap)obj);
        }

        /// <summary>
        /// Mixes the six fields by multiplying by 397 and XOR-ing, inside unchecked so that
        /// overflow wraps instead of throwing. A null path adds 0. Because every field has a
        /// setter, changing one after the object is stored in a hash-based collection changes its
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (this.fillPath != null ? this.fillPath.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.strokePath != null ? this.strokePath.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)this.baseCap;
                hashCode = (hashCode * 397) ^ this.baseInset.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)this.strokeJoin;
                hashCode = (hashCode * 397) ^ this.widthScale.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Paths are compared with object.Equals, which handles nulls and then uses GraphicsPath's
        /// own Equals. The floats use float.Equals, so two NaN values count as equal here, unlike
        /// with ==.
        /// </summary>
        protected bool Equals(CustomLineCap other)
        {
            return object.Equals(this.fillPath, other.fillPath)
                   && object.Equals(this.strokePath, other.strokePath)
                   && this.baseCap == other.baseCap
                   && this.baseInset.Equals(other.baseInset)
                   && this.strokeJoin == other.strokeJoin
                   && this.widthScale.Equals(other.widthScale);
        }
    }
}
