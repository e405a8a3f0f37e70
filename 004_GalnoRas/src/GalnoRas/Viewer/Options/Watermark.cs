/*
 * Describes a watermark that a ViewOptions instance carries: fixed non-empty text plus adjustable
 * color, position, size and font name. The constructor validates the text and sets red and
 * diagonal defaults, while size starts as Size.FullSize and FontName stays null until assigned.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Viewer.Drawing;

namespace GalnoRas.Viewer.Options
{
	[ComVisible(false)]
	public class Watermark
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string text;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Argb32Color color;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Position position;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Size size = Size.FullSize;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string fontName;

		public string Text => text;

		public Argb32Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}

		public Position Position
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
			}
		}

		public Size Size
		{
			get
			{
				return size;
			}
			set
			{
				// A null assignment is ignored, so the previous size stays in place.
				if (value != null)
				{
					size = value;
				}
			}
		}

		public string FontName
		{
			get
			{
				return fontName;
			}
			set
			{
				fontName = value;
			}
		}

		public Watermark(string text)
		{
			// Text is readonly with no setter, so this check is its only validation.
			if (string.IsNullOrEmpty(text))
			{
				throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "text");
			}
			this.text = text;
			Color = (Argb32Color)Rgb24Color.KnownColors.CssLevel1.Red;
			Position = Position.Diagonal;
		}
	}
}
