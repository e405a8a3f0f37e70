using System.Runtime.InteropServices;
using System.Drawing;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Color range.
    /// </summary>
    [ComVisible(false)]
    public class ColorRange
    {
        /// <summary>
        /// Hue is kept in degrees, and saturation and brightness as fractions. The parameterless
        /// constructor sets each to its full scale.
        /// </summary>
        private float _minHue;
        private float _maxHue;
        private float _maxSaturation;
        private float _maxBrightness;
        private float _minBrightness;
        private float _minSaturation;
        private bool _isEmpty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRange" /> class.
        /// </summary>
        public ColorRange()
        {
            // Hue runs from 0 to 360 and saturation and brightness from 0 to 1, so a default range
            // spans every colour.
            this._minHue = 0F;
            this._maxHue = 360F;
            this._minSaturation = 0F;
            this._maxSaturation = 1F;
            this._minBrightness = 0F;
            this._maxBrightness = 1F;
            // A new range never starts empty. Outside the constructors, only the IsEmpty setter
            // changes this flag.
            this._isEmpty = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRange" /> class.
        /// </summary>
        /// <param name="exactColor">Exact color.</param>
        public ColorRange(Watermarks.Color exactColor)
        {
            // Each minimum equals its maximum, giving a zero-width range around the one colour.
            // These fields are set directly, without the property checks.
            this._minHue = exactColor.GetHue();
            this._maxHue = this._minHue;

            this._minSaturation = exactColor.GetSaturation();
            this._maxSaturation = this._minSaturation;

            this._minBrightness = exactColor.GetBrightness();
            this._maxBrightness = this._minBrightness;

            this._isEmpty = false;
        }

        /// <summary>
        /// Gets or sets the minimum hue.
        /// </summary>
        /// <value>
        /// The minimum hue.
        /// </value>
        public float MinHue { get => _minHue; set => _minHue = (float)MathHelpers2.NormalizeAngle(value); }
        /// <summary>
        /// Gets or sets the maximum hue.
        /// </summary>
        /// <value>
        /// The maximum hue.
        /// </value>
        public float MaxHue { get => _maxHue; set => _maxHue = (float)MathHelpers2.NormalizeAngle(value); }
        /// <summary>
        /// Gets or sets the minimum saturation.
        /// </summary>
        /// <value>
        /// The minimum saturation.
        /// </value>
        public float MinSaturation { get => _minSaturation; set { ArgumentGuard2.RequireInRange(nameof(value), value, 0D, 1D); _minSaturation = value; } }
        /// <summary>
        /// Gets or sets the maximum saturation.
        /// </summary>
        /// <value>
        /// The maximum saturation.
        /// </value>
        public float MaxSaturation { get => _maxSaturation; set { ArgumentGuard2.RequireInRange(nameof(value), value, 0D, 1D); _maxSaturation = value; } }
        /// <summary>
        /// Gets or sets the minimum brightness.
        /// </summary>
        /// <value>
        /// The minimum brightness.
        /// </value>
        public float MinBrightness { get => _minBrightness; set { ArgumentGuard2.RequireInRange(nameof(value), value, 0D, 1D); _minBrightness = value; } }
        /// <summary>
        /// Gets or sets the maximum brightness.
        /// </summary>
        /// <value>
        /// The maximum brightness.
        /// </value>
        public float MaxBrightness { get => _maxBrightness; set { ArgumentGuard2.RequireInRange(nameof(value), value, 0D, 1D); _maxBrightness = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty { get => _isEmpty; set => _isEmpty = value; }
    }
}
