/*
 * Holds the fields of a transparent bit-block transfer record: a bounds rectangle, destination
 * origin and size, source origin and size, a source transform, two colors, a color usage value and
 * the source bitmap. Each one is a plain get/set property over a private field, with no validation
 * and no link between fields. The constructor only hands the originating EmfRecord to the base
 * type. It assigns none of these fields itself.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
	public sealed class EmfTransparentBlt : EmfBitmapRecordType
	{
		private Rectangle bounds;

		private int xDest;

		private int yDest;

		private int cxDest;

		private int cyDest;

		/// <summary>
		/// Kept as a raw int with no conversion, so the caller decides how the color value is
		/// packed.
		/// </summary>
		private int transparentArgb32Color;

		private int xSrc;

		private int ySrc;

		/// <summary>
		/// Null until assigned; this class does not supply a default transform.
		/// </summary>
		private Matrix xformSrc;

		private int srcBkArgb32Color;

		private EmfDibColors usageSrc;

		private int cxSrc;

		private int cySrc;

		/// <summary>
		/// Null until set, and nothing here checks that its size agrees with CxSrc and CySrc.
		/// </summary>
		private WmfDeviceIndependentBitmap sourceBitmap;

		public EmfTransparentBlt(EmfRecord source)
			: base(source)
		{
		}

		public Rectangle Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				bounds = value;
			}
		}

		public int XDest
		{
			get
			{
				return xDest;
			}
			set
			{
				xDest = value;
			}
		}

		public int YDest
		{
			get
			{
				return yDest;
			}
			set
			{
				yDest = value;
			}
		}

		public int CxDest
		{
			get
			{
				return cxDest;
			}
			set
			{
				cxDest = value;
			}
		}

		public int CyDest
		{
			get
			{
				return cyDest;
			}
			set
			{
				cyDest = value;
			}
		}

		public int TransparentArgb32Color
		{
			get
			{
				return transparentArgb32Color;
			}
			set
			{
				transparentArgb32Color = value;
			}
		}

		public int XSrc
		{
			get
			{
				return xSrc;
			}
			set
			{
				xSrc = value;
			}
		}

		public int YSrc
		{
			get
			{
				return ySrc;
			}
			set
			{
				ySrc = value;
			}
		}

		public Matrix XformSrc
		{
			get
			{
				return xformSrc;
			}
			set
			{
				xformSrc = value;
			}
		}

		public int SrcBkArgb32Color
		{
			get
			{
				return srcBkArgb32Color;
			}
			set
			{
				srcBkArgb32Color = value;
			}
		}

		public EmfDibColors UsageSrc
		{
			get
			{
				return usageSrc;
			}
			set
			{
				usageSrc = value;
			}
		}

		public int CxSrc
		{
			get
			{
				return cxSrc;
			}
			set
			{
				cxSrc = value;
			}
		}

		public int CySrc
		{
			get
			{
				return cySrc;
			}
			set
			{
				cySrc = value;
			}
		}

		public WmfDeviceIndependentBitmap SourceBitmap
		{
			get
			{
				return sourceBitmap;
			}
			set
			{
				sourceBitmap = value;
			}
		}
	}
}
