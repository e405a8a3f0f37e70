/*
 * Holds a background's color, transparency and brush as plain settable values, and Clone copies
 * all three onto a new Background so the copy's settings can be reassigned without touching the
 * original.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using Brush = GalnoRas.Signature.Domain.Extensions.Brush;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents background appearance.
    /// </summary>
    [ComVisible(false)]
    public class Background : ICloneable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color color;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double transparency;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Brush brush;

        /// <summary>
        /// Color of background.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Transparency of background.
        /// </summary>
        public double Transparency
        {
            get { return transparency; }
            // Stores any double as given; no range is checked or clamped here.
            set { transparency = value; }
        }

        /// <summary>
        /// Brush to draw background.
        /// </summary>
        public Brush Brush
        {
            get { return brush; }
            set { brush = value; }
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>Cloned object</returns>
        public object Clone()
        {
            var background = new Background();
            background.Color = this.Color;
            // The clone is given the same Brush value as this instance; the brush itself is not
            // cloned here.
            background.Brush = this.Brush;
            background.Transparency = this.Transparency;
            // Returned as object to satisfy ICloneable, so callers cast back to Background.
            return background;
        }
    }
}
