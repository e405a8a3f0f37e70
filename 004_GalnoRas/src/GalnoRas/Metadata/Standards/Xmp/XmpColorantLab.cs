using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents colorant in Lab color space.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class XmpColorantLab : XmpColorantBase
    {
        /// <summary>
        /// Defines a minimum value.
        /// </summary>
        public const double MinL = 0d;

        /// <summary>
        /// Defines a maximum value.
        /// </summary>
        public const double MaxL = 100d;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmpColorantLab"/> class.
        /// </summary>
        /// <param name="a">Green-red color opponents.</param>
        /// <param name="b">Blue-yellow color opponents.</param>
        /// <param name="l">Luminance.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="l"/> argument is out of range.</exception>
        public XmpColorantLab(sbyte a, sbyte b, double l)
            : this()
        {
            // Only L needs a check. A and B are sbyte, so the type already limits them to -128
            // through 127.
            Guard.ThrowIfOutOfRange(l, MinL, MaxL, nameof(l));

            A = a;
            B = b;
            L = l;
        }

        /// <summary>
        /// Gets or sets a value that is used in combination with <see cref="L"/> and <see cref="B"/> when <see cref="XmpColorantBase.Mode"/> = Lab to refine the color matching results. 
        /// </summary>
        public sbyte? A { get => (sbyte?)GetInteger("xmpG:A"); set => SetValue("xmpG:A", (int?)value); }

        /// <summary>
        /// Gets or sets a value that is used in combination with <see cref="L"/> and <see cref="A"/> when <see cref="XmpColorantBase.Mode"/> = Lab to refine the color matching results.
        /// </summary>
        public sbyte? B { get => (sbyte?)GetInteger("xmpG:B"); set => SetValue("xmpG:B", (int?)value); }

        /// <summary>
        /// Gets or sets a value that is used in combination with <see cref="A"/> and <see cref="B"/> when <see cref="XmpColorantBase.Mode"/> = Lab to refine the color matching results.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="value"/> argument is out of range.</exception>
        public double? L
        {
            get => GetReal("xmpG:L");
            set
            {
                // Luminance is limited to MinL through MaxL (0 to 100). The check runs only on
                // writes, and the getter returns the stored value unchanged.
                Guard.ThrowIfOutOfRange(value, MinL, MaxL, nameof(value));
                SetValue("xmpG:L", value);
            }
        }

        /// <summary>
        /// Lists L, A and B first, then the base's three descriptors, giving six in all. The types
        /// must agree with XmpColorantBase.SetText, which parses L as a real and A and B as
        /// integers.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:L", typeof(XmpReal), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:A", typeof(XmpInteger), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:B", typeof(XmpInteger), PropertyAccessLevels.Full);

            foreach (var property in base.FetchKnownPropertyDescriptors())
                yield return property;
        }
    }
}
