using System.Drawing;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// TextShadow class
    /// </summary>
    public class TextShadow : SignatureExtension
    {
        #region Private Fields

        /// <summary>
        /// Every field is a double or a Color struct, so the inherited shallow Clone gives a fully
        /// independent copy.
        /// </summary>
        private double distance;
        private double angle;
        private Color color;
        private double transparency;
        private double blur;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TextShadow" /> class.
        /// </summary>
        public TextShadow()
        {
            this.InitDefaultValues();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        /// <value>The distance.</value>
        public double Distance
        {
            get
            {
                return this.distance;
            }

            set
            {
                this.distance = value;
            }
        }
        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>The angle.</value>
        public double Angle
        {
            get
            {
                return this.angle;
            }

            set
            {
                this.angle = value;
            }
        }
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public Color Color
        {
            get
            {
                return this.color;
            }

            set
            {
                this.color = value;
            }
        }
        /// <summary>
        /// Gets or sets the transparency.
        /// </summary>
        /// <value>The transparency.</value>
        public double Transparency
        {
            get
            {
                return this.transparency;
            }

            set
            {
                this.transparency = value;
            }
        }
        /// <summary>
        /// Gets or sets the blur.
        /// </summary>
        /// <value>The blur.</value>
        public double Blur
        {
            get
            {
                return this.blur;
            }

            set
            {
                this.blur = value;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Init default values
        /// </summary>
        private void InitDefaultValues()
        {
            // The defaults are distance 1, angle 0, black, transparency 0 and blur 4. The 4.0f
            // float literal widens to the double field exactly.
            this.Distance = 1;
            this.Angle = 0;
            this.Color = Color.Black;
            this.Transparency = 0;
            this.Blur = 4.0f;
        }
        #endregion
    }
}
