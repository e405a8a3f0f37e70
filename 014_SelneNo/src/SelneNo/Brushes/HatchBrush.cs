namespace SelneNo.Brushes
{
    using System;

    using Newtonsoft.Json;

    /// <summary>
    /// Represents a rectangular brush with a hatch style, a foreground color, and a background color. This class cannot be inherited.
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class HatchBrush : Brush
    {
        /// <summary>
        /// The brush foreground color.
        /// </summary>
        [JsonProperty]
        private Color foregroundColor;

        /// <summary>
        /// The brush background color.
        /// </summary>
        [JsonProperty]
        private Color backgroundColor;

        /// <summary>
        /// The brush hatch style.
        /// </summary>
        [JsonProperty]
        private HatchStyle hatchStyle;

        /// <summary>
        /// Gets or sets the color of the hatch lines drawn by this HatchBrush object.
        /// </summary>
        /// <value><see cref="Color"/>The brush foreground color.</value>
        public Color ForegroundColor
        {
            get
            {
                // Serialization uses the private fields marked JsonProperty, not these properties,
                // because the class opts in member by member.
                return this.foregroundColor;
            }

            set
            {
                // Changing the color leaves Equals and GetHashCode unchanged: both come from Brush
                // and look only at opacity and runtime type.
                this.foregroundColor = value;
            }
        }

        /// <summary>
        /// Gets the color of spaces between the hatch lines drawn by this HatchBrush object.
        /// </summary>
        /// <value><see cref="Color"/>The brush background color.</value>
        public Color BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }

            set
            {
                this.backgroundColor = value;
            }
        }

        /// <summary>
        /// Gets the hatch style of this <see cref="HatchBrush"/>.
        /// </summary>
        /// <value><see cref="HatchStyle"/>The brush hatch style.</value>
        public HatchStyle HatchStyle
        {
            get
            {
                return this.hatchStyle;
            }

            set
            {
                // Stored without validation, so any HatchStyle value, including an undefined cast,
                // is accepted.
                this.hatchStyle = value;
            }
        }
    }
}
