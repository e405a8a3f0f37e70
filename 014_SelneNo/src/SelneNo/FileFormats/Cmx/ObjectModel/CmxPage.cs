/*
 * Models one CMX page as a disposable, JSON-serializable holder of layers plus its bound box,
 * size, flags, page number, offset and relative-only switch. Only JsonProperty members are
 * serialized. Equality and hashing cover every value except Offset. Disposing the page disposes
 * and empties its layers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cmx.ObjectModel
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CmxPage : DisposableObject
    {
        /// <summary>
        /// This field is serialized directly because the Layers property has no setter. The
        /// constructor seeds it with an empty list.
        /// </summary>
        [JsonProperty]
        private IList<CmxLayer> layers;

        private RectangleF boundBox;

        private uint flags;

        private int pageNumber;

        private float width;

        private float height;

        private long offset;

        private bool isRelativeOnly;

        [JsonConstructor]
        public CmxPage()
        {
            layers = new List<CmxLayer>();
        }

        [JsonProperty]
        public RectangleF BoundBox
        {
            get { return boundBox; }
            set { boundBox = value; }
        }

        [JsonProperty]
        public uint Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        /// <summary>
        /// Returns the live list, so callers add or remove layers in place.
        /// </summary>
        public virtual IList<CmxLayer> Layers
        {
            get { return layers; }
        }

        [JsonProperty]
        public int PageNumber
        {
            get { return pageNumber; }
            set { pageNumber = value; }
        }

        [JsonProperty]
        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        [JsonProperty]
        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        [JsonProperty]
        internal long Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        [JsonProperty]
        internal bool IsRelativeOnly
        {
            get { return isRelativeOnly; }
            set { isRelativeOnly = value; }
        }

        /// <summary>
        /// The floats use Equals rather than ==, so two NaN widths still compare equal. Offset is
        /// left out, so pages at different file positions can still be equal.
        /// </summary>
        protected bool Equals(CmxPage other)
        {
            return ArrayUtils2.ArrayEquals<CmxLayer>(layers, other.layers) && BoundBox.Equals(other.BoundBox) && Flags == other.Flags && PageNumber == other.PageNumber && Width.Equals(other.Width) && Height.Equals(other.Height) && IsRelativeOnly == other.IsRelativeOnly;
        }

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
            // Exact runtime types must match, so a subclass instance never equals a plain CmxPage
            // even with identical values.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((CmxPage)obj);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiply-by-397 and XOR chain wrap on overflow. It mixes the same
            // fields Equals compares, so equal pages hash alike.
            unchecked
            {
                var hashCode = ArrayHelper.GetArrayHashCode(layers);
                hashCode = (hashCode * 397) ^ BoundBox.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Flags;
                hashCode = (hashCode * 397) ^ PageNumber;
                hashCode = (hashCode * 397) ^ Width.GetHashCode();
                hashCode = (hashCode * 397) ^ Height.GetHashCode();
                hashCode = (hashCode * 397) ^ IsRelativeOnly.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Disposes each layer, then clears the list so no disposed layer stays reachable through
        /// Layers.
        /// </summary>
        internal void DisposeLayers()
        {
            foreach (var layer in layers)
            {
                layer.Dispose();
            }
            layers.Clear();
        }

        protected override void ReleaseManagedResources()
        {
            // Layers are released before the base class runs its own cleanup.
            DisposeLayers();
            base.ReleaseManagedResources();
        }
    }
}
