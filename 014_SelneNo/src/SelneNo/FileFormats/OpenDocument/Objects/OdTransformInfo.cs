namespace SelneNo.FileFormats.OpenDocument.Objects
{
    /// <summary>
    /// Marked for the serializer as an object; only the members tagged Serialized take part.
    /// </summary>
    [Configuration(FormatKind.Object)]
    public class OdTransformInfo
    {
        /// <summary>
        /// All five values start at zero, so a new instance leaves an object unrotated, unmoved and
        /// unskewed.
        /// </summary>
        float angle;
        float translateX;
        float translateY;
        float skewX;
        float skewY;
        /// <summary>
        /// Initializes a new instance of the <see cref="OdTransformInfo"/> class.
        /// </summary>
        public OdTransformInfo() { }

        /// <summary>
        /// Gets or sets the rotate angle.
        /// </summary>
        /// <value>
        /// The rotate angle.
        /// </value>
        [Serialized]
        public float RotateAngle { get { return angle; } set { angle = value; } }

        /// <summary>
        /// Gets or sets a horizontal translation value.
        /// </summary>
        /// <value>
        /// The x coordinate of a translation vector.
        /// </value>
        [Serialized]
        public float TranslateX { get { return translateX; } set { translateX = value; } }

        /// <summary>
        /// Gets or sets a vertical translation value.
        /// </summary>
        /// <value>
        /// The y coordinate of a translation vector.
        /// </value>
        [Serialized]
        public float TranslateY { get { return translateY; } set { translateY = value; } }

        /// <summary>
        /// Skew along the horizontal axis. Like the other values, it is stored as given, with no
        /// range check or unit conversion.
        /// </summary>
        [Serialized]
        public float SkewX{ get { return skewX; } set { skewX = value; } }
        [Serialized]
        public float SkewY { get { return skewY; } set { skewY = value; } }

        /// <summary>
        /// Creates a shallow copy of this transformation info.
        /// </summary>
        /// <returns></returns>
        public OdTransformInfo Copy()
        {
            // Every field is a float value type, so this copy shares no state with the original
            // and later changes to either side stay separate.
            return new OdTransformInfo
            {
                RotateAngle = this.RotateAngle,
                TranslateX = this.TranslateX,
                TranslateY = this.TranslateY,
                SkewX = this.SkewX,
                SkewY = this.SkewY
            };
        }
    }
}
