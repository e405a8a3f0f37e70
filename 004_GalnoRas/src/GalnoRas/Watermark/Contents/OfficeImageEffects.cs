/*
 * Holds Office picture effect settings: brightness and contrast, each limited to 0 to 1 and
 * starting at 0.5, plus a border line format, grayscale and a chroma key colour. The setters only
 * store values; nothing here applies them to an image.
 */
using GalnoRas.Watermark.Watermarks;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents
{
	[ComVisible(false)]
	public abstract class OfficeImageEffects : SettingsBase
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _brightness;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _contrast;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OfficeLineFormat _borderLineFormat;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _grayScale;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Color _chromaKey;

		protected OfficeImageEffects()
		{
			_brightness = 0.5;
			_contrast = 0.5;
			// A new OfficeLineFormat starts enabled, so the border is switched off here. Effects
			// have no border until a caller enables it.
			BorderLineFormat = new OfficeLineFormat();
			BorderLineFormat.Enabled = false;
		}

		public OfficeLineFormat BorderLineFormat
		{
			get
			{
				return _borderLineFormat;
			}
			set
			{
				_borderLineFormat = value;
			}
		}

		public bool GrayScale
		{
			get
			{
				return _grayScale;
			}
			set
			{
				_grayScale = value;
			}
		}

		public Color ChromaKey
		{
			get
			{
				return _chromaKey;
			}
			set
			{
				_chromaKey = value;
			}
		}

		public double Brightness
		{
			get
			{
				return _brightness;
			}
			set
			{
				// ArgumentGuard2 rejects out-of-range values before the field changes, so a failed
				// set keeps the old value.
				ArgumentGuard2.RequireInRange(nameof(value), value, 0.0, 1.0);
				_brightness = value;
			}
		}

		public double Contrast
		{
			get
			{
				return _contrast;
			}
			set
			{
				ArgumentGuard2.RequireInRange(nameof(value), value, 0.0, 1.0);
				_contrast = value;
			}
		}
	}
}
