/*
 * A serializable brush that stores a foreground colour, a background colour and a hatch style.
 * Each property is a plain get/set wrapper over its field with no checks, and opacity comes from
 * Brush.
 */
using System;

namespace Aspose.PSD.Brushes
{
	[Serializable]
	public sealed class HatchBrush : Brush
	{
		private Color foregroundColor;
		private Color backgroundColor;
		private HatchStyle hatchStyle;

		public HatchBrush()
		{
		}

		public Color ForegroundColor
		{
			get
			{
				return foregroundColor;
			}
			set
			{
				foregroundColor = value;
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return backgroundColor;
			}
			set
			{
				backgroundColor = value;
			}
		}

		public HatchStyle HatchStyle
		{
			get
			{
				return hatchStyle;
			}
			set
			{
				hatchStyle = value;
			}
		}
	}
}
