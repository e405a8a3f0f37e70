/*
 * Holds a style's fill colour in its own RGBA form, set and read only inside the assembly, and
 * exposes it publicly as a Color built from those four channels.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Helpers
{
	/// <summary>
	/// Contains information about the 'style'.
	/// </summary>
	[ComVisible(false)]
	public class StepStyle
    {
        private ColorRgba StpRgb;

        internal ColorRgba GetFillData()
        {
            return this.StpRgb;
        }
        internal void SetFillData(ColorRgba value)
        {
            this.StpRgb = value;
        }

        /// <summary>
        /// Gets the fill color.
        /// </summary>
        /// <value>The color.</value>
        public Color FillColor
        {
            get
            {
                var r = (int)this.GetFillData().GetRed();
                var g = (int)this.GetFillData().GetGreen();
                var b = (int)this.GetFillData().GetBlue();
                // Alpha is passed first, followed by the red, green and blue values read above.
                return Color.FromArgb((int)this.GetFillData().GetAlpha(), r, g, b);
            }
        }
    }
}
