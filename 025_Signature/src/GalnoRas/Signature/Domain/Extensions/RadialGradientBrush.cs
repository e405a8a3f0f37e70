using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// RadialGradientBrush class
    /// </summary>
    public class RadialGradientBrush : Brush
    {
        #region Private Fields

        private Color innerColor;
        private Color outerColor;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RadialGradientBrush" /> class.
        /// </summary>
        public RadialGradientBrush()
        {
        }

        /// <summary>
        /// Radial gradient brush constructor
        /// </summary>
        /// <param name="innerColor">The inner color.</param>
        /// <param name="outerColor">The outer color.</param>
        public RadialGradientBrush(Color innerColor, Color outerColor)
        {
            this.InnerColor = innerColor;
            this.OuterColor = outerColor;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the color of the inner.
        /// </summary>
        /// <value>The color of the inner.</value>
        public Color InnerColor
        {
            get
            {
                return this.innerColor;
            }

            set
            {
                this.innerColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the color of the outer.
        /// </summary>
        /// <value>The color of the outer.</value>
        public Color OuterColor
        {
            get
            {
                return this.outerColor;
            }

            set
            {
                this.outerColor = value;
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
            // Dividing by √2 puts the ellipse roughly through the rectangle's corners, so the
            // whole area falls inside the gradient. Truncation can leave the corners a fraction
            // outside. Example: 200x100 gives x = 141 and y = 70, so the ellipse sits at (-41,
            // -20) with size 282x140.
            int x = (int)(width / Math.Sqrt(2));
            int y = (int)(height / Math.Sqrt(2));

            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddEllipse(width / 2 - x, height / 2 - y, x * 2, y * 2);

            PathGradientBrush brush = new PathGradientBrush(graphicsPath);
            brush.CenterColor = this.InnerColor;
            // A single surround color is used for the whole boundary. The fill therefore runs from
            // InnerColor at the centre to OuterColor at the ellipse edge. The setting parameter is
            // ignored.
            Color[] colors = { this.OuterColor };
            brush.SurroundColors = colors;

            graphicsPath.Dispose();
            return brush;
        }
        #endregion
    }
}
