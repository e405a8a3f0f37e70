using System.Drawing;
using System.Drawing.Drawing2D;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// LinearGradientBrush class
    /// </summary>
    public class LinearGradientBrush : Brush
    {
        #region Private Fields

        private Color startColor;
        private Color endColor;
        private float angle;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGradientBrush" /> class.
        /// </summary>
        public LinearGradientBrush()
        {
        }

        /// <summary>
        /// Creating a linear gradient brush
        /// </summary>
        /// <param name="startColor">The start color.</param>
        /// <param name="endColor">The end color.</param>
        /// <param name="angle">The angle.</param>
        public LinearGradientBrush(Color startColor, Color endColor, float angle = 0)
        {
            // Angle defaults to 0, which gives a left-to-right gradient. System.Drawing measures
            // the angle in degrees clockwise from the x-axis. The parameterless constructor leaves
            // both colors at default(Color), which is Color.Empty.
            this.StartColor = startColor;
            this.EndColor = endColor;
            this.Angle = angle;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the start color.
        /// </summary>
        /// <value>The start color.</value>
        public Color StartColor
        {
            get
            {
                return this.startColor;
            }

            set
            {
                this.startColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the end color.
        /// </summary>
        /// <value>The end color.</value>
        public Color EndColor
        {
            get
            {
                return this.endColor;
            }

            set
            {
                this.endColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>The angle.</value>
        public float Angle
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
        #endregion
        #region Methods
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Instace of the brush</returns>
        internal override System.Drawing.Brush CreateBrush(SignatureConfig setting, int width = 1, int height = 1)
        {
            // The gradient spans the rectangle from (0,0) to (width,height) and tiles beyond it.
            // The 1x1 defaults apply only when this is called through this type; a call through
            // Brush must pass both sizes. System.Drawing rejects a zero width or height.
            return new System.Drawing.Drawing2D.LinearGradientBrush(
                    new Rectangle(0, 0, width, height),
                    this.StartColor,
                    this.EndColor,
                    this.Angle);
        }
        #endregion
    }
}
