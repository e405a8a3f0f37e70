/*
 * Describes an Office line by weight, colour, opacity, dash style, line style and whether it is
 * drawn. It also turns the opacity into a transparency value and into a colour blended with that
 * opacity.
 */
using GalnoRas.Watermark.Watermarks;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents
{
	[ComVisible(false)]
	public sealed class OfficeLineFormat
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _opacity;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _weight;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color _color;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _enabled;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OfficeDashStyle _dashStyle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OfficeLineStyle _lineStyle;

		public OfficeLineFormat()
		{
			Enabled = true;
			Weight = 0.75;
			Color = Watermarks.Color.Black;
			_opacity = 1.0;
		}

		public double Weight
		{
			get
			{
				return _weight;
			}
			set
			{
				_weight = value;
			}
		}

		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}

		public double Opacity
		{
			get
			{
				return _opacity;
			}
			set
			{
				// Only Opacity is range-checked; Weight accepts any value.
				ArgumentGuard2.RequireInRange(nameof(value), value, 0.0, 1.0);
				_opacity = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}

		public OfficeDashStyle DashStyle
		{
			get
			{
				return _dashStyle;
			}
			set
			{
				_dashStyle = value;
			}
		}

		public OfficeLineStyle LineStyle
		{
			get
			{
				return _lineStyle;
			}
			set
			{
				_lineStyle = value;
			}
		}

		internal double GetTransparency()
		{
			// Transparency is the complement of opacity, e.g. an opacity of 0.3 gives 0.7.
			double transparency = 1.0 - _opacity;
			return transparency;
		}

		internal Color GetBlendedColor()
		{
			Color color = Color;
			// ColorConverter.ApplyOpacity combines the current colour with the stored opacity.
			Color result = ColorConverter.ApplyOpacity(color, _opacity);
			return result;
		}
	}
}
