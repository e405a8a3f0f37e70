/*
 * Wraps a FontFormat, taken either directly or from a Style's Font, and exposes its color, font
 * and underline. Colors pass through Style.ToOpaqueColor on both read and write. The Font getter
 * builds a System.Drawing.Font from the format on first use and caches it. The setter replaces
 * that cache and copies the new font's attributes into the format.
 */
using System;
using System.Drawing;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridFont
	{
		private FontFormat format;
		private Font font;

		internal GridFont(FontFormat source)
		{
			this.format = source;
		}

		internal GridFont(Style source)
		{
			this.format = source.Font.format;
		}

		internal Color GetColorValue()
		{
			return Style.ToOpaqueColor(this.format.bpej());
		}

		internal void SetColorValue(Color value)
		{
			this.format.bpdg(Style.ToOpaqueColor(value));
		}

		public Color Color
		{
			get
			{
				return this.GetColorValue();
			}
			set
			{
				this.format.bpdg(Style.ToOpaqueColor(value));
			}
		}

		public Font Font
		{
			get
			{
				if (this.font == null)
					this.font = new Font(this.format.bpec(), (float)this.format.bpdz(), this.format.bpes());
				return this.font;
			}
			set
			{
				this.font = value;
				this.format.bpec(value.Name);
				// Size is cast to int, so a fractional size loses its fraction; for example, 10.5
				// is stored as 10.
				this.format.bpdt((int)value.Size);
				this.format.bpdp(value.Bold);
				this.format.bpdg(value.Italic);
				this.format.bpdg(value.Underline ? FontUnderline.Single : FontUnderline.None);
				this.format.bpdg(value.Strikeout ? FontStrikeout.Single : FontStrikeout.None);
			}
		}

		public GridFontUnderlineType Underline
		{
			get
			{
				return (GridFontUnderlineType)this.format.bpea();
			}
			set
			{
				this.format.bpdg((FontUnderline)value);
			}
		}
	}
}
