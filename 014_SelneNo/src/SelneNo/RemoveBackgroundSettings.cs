namespace SelneNo

{
    /// <summary>

    /// Remove Background Settings.

    /// </summary>

    public class RemoveBackgroundSettings

    {

        /// <summary>
        /// Every setting is nullable, and null leaves it unset. No property checks or limits the
        /// values it is given.
        /// </summary>
        private int? _detectionLevel;

        private RectangleF? _bounds;

        private Color? _color1;

        private Color? _color2;



        /// <summary>

        /// Gets or sets the sensitivity of the background

        /// removal operation.

        /// </summary>

        public int? DetectionLevel

        {

            get { return this._detectionLevel; }

            set { this._detectionLevel = value; }

        }



        /// <summary>

        /// Gets or sets an interest rectangle to detect

        /// background color.

        /// </summary>

        public RectangleF? Bounds

        {

            get { return this._bounds; }

            set { this._bounds = value; }

        }



        /// <summary>

        /// Gets or sets primary color that should be

        /// removed.

        /// </summary>

        public Color? Color1

        {

            get { return this._color1; }

            set { this._color1 = value; }

        }



        /// <summary>

        /// Gets or sets secondary color that should

        /// be removed.

        /// </summary>

        public Color? Color2

        {

            get { return this._color2; }

            set { this._color2 = value; }

        }





        /// <summary>
        /// Copies all four settings, nulls included, into a new instance. A setting added to this
        /// class must also be copied here, or clones will silently lose it.
        /// </summary>
        internal RemoveBackgroundSettings Clone()

        {

            RemoveBackgroundSettings result = new RemoveBackgroundSettings();

            result.DetectionLevel = DetectionLevel;

            result.Bounds = Bounds;

            result.Color1 = Color1;

            result.Color2 = Color2;



            return result;

        }



    }

}
