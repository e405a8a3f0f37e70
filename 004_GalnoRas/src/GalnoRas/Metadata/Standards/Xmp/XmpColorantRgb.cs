using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents RGB-colorant.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public sealed class XmpColorantRgb : XmpColorantBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpColorantRgb"/> class.
        /// </summary>
        /// <param name="red">The red value.</param>
        /// <param name="green">The green value.</param>
        /// <param name="blue">The blue value.</param>
        public XmpColorantRgb(byte red, byte green, byte blue) : base()
        {
            // Setting all three through the properties stores each one as an XmpInteger field, so
            // a new colorant always carries red, green and blue.
            Red = red;
            Green = green;
            Blue = blue;
        }

        /// <summary>
        /// Gets or sets the red value.
        /// </summary>
        /// <value>
        /// The red value.
        /// </value>
        public byte? Red
        {
            // Returns null when the field was never set.
            get { return (byte?)GetInteger("xmpG:red"); }
            // The byte? value widens to int? and reaches the int? overload. Null stores a null
            // value instead of a number.
            set { SetValue("xmpG:red", value); }
        }

        /// <summary>
        /// Gets or sets the green value.
        /// </summary>
        /// <value>
        /// The green value.
        /// </value>
        public byte? Green
        {
            get { return (byte?)GetInteger("xmpG:green"); }
            set { SetValue("xmpG:green", value); }
        }

        /// <summary>
        /// Gets or sets the blue value.
        /// </summary>
        /// <value>
        /// The blue value.
        /// </value>
        public byte? Blue
        {
            get { return (byte?)GetInteger("xmpG:blue"); }
            set { SetValue("xmpG:blue", value); }
        }

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // This type's own descriptors come before those of the base, and the iterator yields
            // them lazily on each enumeration.
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:red", typeof(XmpInteger), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:green", typeof(XmpInteger), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:blue", typeof(XmpInteger), PropertyAccessLevels.Full);

            foreach (var item in base.FetchKnownPropertyDescriptors())
                yield return item;
        }
    }
}
