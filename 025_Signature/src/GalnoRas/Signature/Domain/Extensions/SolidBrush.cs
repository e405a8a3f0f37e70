using System.Drawing;
using System.Drawing.Drawing2D;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// SolidBrush class
    /// </summary>
    public class SolidBrush : Brush
    {
        #region Private Fields

        private Color color;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SolidBrush"/> class.
        /// </summary>
        public SolidBrush()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidBrush"/> class with the color.
        /// </summary>
        /// <param name="color">The color.</param>
        public SolidBrush(Color color)
        {
            this.Color = color;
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
        #endregion
        #region Methods
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Instance of the brush</returns>
        internal override System.Drawing.Brush CreateBrush(SignatureConfig setting, int width = 1, int height = 1)
        {
            // setting, width and height are ignored, and the brush paints Color everywhere. A
            // SolidBrush built without a color keeps Color.Empty, whose ARGB value is 0, alpha
            // included.
            return new System.Drawing.SolidBrush(this.Color);
        }
        #endregion
    }
}
