using GalnoRas;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
	/// <summary>
	/// Represents a border that can be applied to signature
	/// </summary>
	[ComVisible(false)]
    public class Border : ITransparency, System.ICloneable
	{
		#region private fields
		private DashStyle dashStyle;
		private double transparency;
		private double weight;
		private Color color;
		private bool visible = true;
		#endregion
		/// <summary>
		/// Initializes a new instance of the Border class.
		/// </summary>
		public Border()
		{

		}
		/// <summary>
		/// Gets or sets the dash style. Available dash styles <see cref="GalnoRas.Signature.Domain.DashStyle"/>
		/// </summary>
		public DashStyle DashStyle
		{
			get { return dashStyle; }
			set { dashStyle = value; }
		}

		/// <summary>
		/// Gets or sets the transparency. From 0 to 1. 0 is non-transparent and 1 is fully transparent.
		/// </summary>
		public double Transparency
		{
			get { return transparency; }
			set { transparency = value; }
		}

		/// <summary>
		/// Gets or sets the weight.
		/// </summary>
		public double Weight
		{
			get { return weight; }
			set { weight = value; }
		}

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether border is visible.
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
		{
			// Copies all five settings. Color is a struct, so the copy does not share it with the
			// source.
			Border border = new Border();
			border.DashStyle = DashStyle;
			border.Transparency = Transparency;
			border.Weight = Weight;
			border.Color = Color;
			border.Visible = Visible;
			return border;
        }

        internal bool HasVisibleStroke()
        {
            // Only a transparency of exactly 1 counts as invisible here. Zero weight, a hidden
            // border or Color.Transparent also give no stroke.
            return Visible && Weight > 0 && Color != Color.Transparent && Transparency != 1;
        }

        internal Pen CreatePen()
        {
            var transparency = Transparency;
            // Clamps to the range 0 to 1 so the alpha below stays within 0 to 255.
            transparency = transparency < 0 ? 0 : transparency;
            transparency = transparency > 1 ? 1 : transparency;

            // Alpha is 255 * (1 - transparency), truncated. For example, 0.25 gives 191. The RGB
            // of Color is kept and its alpha is replaced.
            return new Pen(Color.FromArgb((int) (255 * (1 - transparency)), Color), (float) Weight)
            {
                DashStyle = DashStyleConverter.ToGdiDashStyle(DashStyle),
            };
        }
    }
}
