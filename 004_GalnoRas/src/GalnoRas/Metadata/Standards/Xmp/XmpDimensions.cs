namespace GalnoRas.Metadata.Standards.Xmp
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents the object which encapsulates "stDim" XMP structure.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class XmpDimensions : XmpComplexType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpDimensions"/> class.
        /// </summary>
        /// <param name="width">Dimensions width.</param>
        /// <param name="height">Dimensions height.</param>
        public XmpDimensions(double width, double height) : this()
        {
            // Both sizes are checked before either is stored, so a negative argument leaves the
            // new instance unchanged. Zero is accepted; only values below zero throw.
            Guard.ThrowIfLessThan(width, 0d, "width");
            Guard.ThrowIfLessThan(height, 0d, "height");
            Width = width;
            Height = height;
            // The constructor never takes a unit, so the unit starts out cleared.
            Units = null;
        }

        /// <summary>
        /// Gets or sets Width of the dimensions.
        /// </summary>
        public double? Width
        {
            get { return GetReal("stDim:w"); }
            set
            {
                // Negative widths are rejected here as well as in the constructor, so the rule
                // holds for every write path.
                Guard.ThrowIfLessThan(value, 0d, "value");
                SetValue("stDim:w", value);
            }
        }

        /// <summary>
        /// Gets or sets Height of the dimensions.
        /// </summary>
        public double? Height
        {
            get { return GetReal("stDim:h"); }
            set
            {
                // Same non-negative rule as Width.
                Guard.ThrowIfLessThan(value, 0d, "value");
                SetValue("stDim:h", value);
            }
        }

        /// <summary>
        /// Gets or sets Dimensions measurements units.
        /// </summary>
        public string Units
        {
            get { return GetString("stDim:unit"); }
            set { SetText("stDim:unit", value); }
        }

        /// <summary>
        /// Sets the raw value.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="value">The value of the property.</param>
        internal override void SetText(string name, string value)
        {
            // Width and height arrive as text when read from a packet and are parsed as reals.
            // Every other name, including the unit, is stored as plain text.
            if (name == "stDim:w" || name == "stDim:h")
            {
                SetReal(name, value);
            }
            else
            {
                base.SetText(name, value);
            }
        }

        /// <summary>
        /// Gets the definition of the object.
        /// </summary>
        /// <returns>
        /// Returns the definition of the object.
        /// </returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // The declared types must match the setters: real for w and h, text for unit.
            yield return XmpPropertyDescriptor.CreateScalar("stDim:w", typeof(XmpReal), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stDim:h", typeof(XmpReal), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stDim:unit", typeof(XmpText), PropertyAccessLevels.Full);
        }
    }
}
