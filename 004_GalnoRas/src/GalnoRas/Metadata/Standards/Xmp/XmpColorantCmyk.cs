using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents colorant in Cmyk color space.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class XmpColorantCmyk : XmpColorantBase
    {
        /// <summary>
        /// The maximum value for the color.
        /// </summary>
        public const double ColorValueMax = 100d;

        /// <summary>
        /// The minimum value for the color.
        /// </summary>
        public const double ColorValueMin = 0d;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmpColorantCmyk"/> class.
        /// </summary>
        /// <param name="cyan">Cyan color.</param>
        /// <param name="magenta">Magenta color.</param>
        /// <param name="yellow">Yellow color.</param>
        /// <param name="black">Black color.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="cyan"/> argument is out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="magenta"/> argument is out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="yellow"/> argument is out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="black"/> argument is out of range.</exception>
        public XmpColorantCmyk(double cyan, double magenta, double yellow, double black)
            : this()
        {
            // All four arguments are checked before any property is assigned, so a bad argument
            // throws before any component is set. When several arguments are out of range, black
            // is reported first because it is checked first.
            Guard.ThrowIfOutOfRange(black, ColorValueMin, ColorValueMax, nameof(black));
            Guard.ThrowIfOutOfRange(cyan, ColorValueMin, ColorValueMax, nameof(cyan));
            Guard.ThrowIfOutOfRange(magenta, ColorValueMin, ColorValueMax, nameof(magenta));
            Guard.ThrowIfOutOfRange(yellow, ColorValueMin, ColorValueMax, nameof(yellow));

            Black = black;
            Cyan = cyan;
            Magenta = magenta;
            Yellow = yellow;
        }

        /// <summary>
        /// Gets or sets a value that is used in combination with <see cref="Cyan"/>, <see cref="Magenta"/> and <see cref="Yellow"/>  when Mode = Cmyk to refine the color matching results.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="value"/> argument is out of range.</exception>
        public double? Black
        {
            get => GetReal("xmpG:black");
            set
            {
                // The range check runs only on writes. The getter returns whatever real value is
                // stored under the key.
                Guard.ThrowIfOutOfRange(value, ColorValueMin, ColorValueMax, nameof(value));
                SetValue("xmpG:black", value);
            }
        }

        /// <summary>
        /// Gets or sets a value that is used in combination with <see cref="Magenta"/>, <see cref="Yellow"/>, <see cref="Black"/> when Mode = Cmyk to refine the color matching results.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="value"/> argument is out of range.</exception>
        public double? Cyan
        {
            get => GetReal("xmpG:cyan");
            set
            {
                // Same bounds as Black: from ColorValueMin (0) to ColorValueMax (100).
                Guard.ThrowIfOutOfRange(value, ColorValueMin, ColorValueMax, nameof(value));
                SetValue("xmpG:cyan", value);
            }
        }

        /// <summary>
        /// Gets or sets a value that is used in combination with <see cref="Cyan"/>, <see cref="Yellow"/>, <see cref="Black"/> when Mode = Cmyk to refine the color matching results.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="value"/> argument is out of range.</exception>
        public double? Magenta
        {
            get => GetReal("xmpG:magenta");
            set
            {
                // Same bounds as Black: from ColorValueMin (0) to ColorValueMax (100).
                Guard.ThrowIfOutOfRange(value, ColorValueMin, ColorValueMax, nameof(value));
                SetValue("xmpG:magenta", value);
            }
        }

        /// <summary>
        /// Gets or sets a value that is used in combination with <see cref="Cyan"/>, <see cref="Magenta"/>, "Black" when Mode = Cmyk to refine the color matching results.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="value"/> argument is out of range.</exception>
        public double? Yellow
        {
            get => GetReal("xmpG:yellow");
            set
            {
                // Same bounds as Black: from ColorValueMin (0) to ColorValueMax (100).
                Guard.ThrowIfOutOfRange(value, ColorValueMin, ColorValueMax, nameof(value));
                SetValue("xmpG:yellow", value);
            }
        }

        /// <summary>
        /// Lists the four components as full-access reals, then the base's mode, type and
        /// swatchName, giving seven descriptors in all. The XmpReal type here must agree with
        /// XmpColorantBase.SetText, which parses these keys through SetReal.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:cyan", typeof(XmpReal), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:magenta", typeof(XmpReal), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:yellow", typeof(XmpReal), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("xmpG:black", typeof(XmpReal), PropertyAccessLevels.Full);

            foreach (var property in base.FetchKnownPropertyDescriptors())
                yield return property;
        }
    }
}
