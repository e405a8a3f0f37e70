using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
	/// <summary>
	/// The EmfLogPenEx object defines the style, width, and brush attributes of a logical pen.
	/// </summary>
	public sealed class EmfLogPenEx : EmfBasePen
	{
		private EmfPenStyle penStyle;

		/// <summary>
		/// The style of the pen, which MUST be a combination of a pen type (EMF_PEN_TYPE enumeration value and one each of a 
		/// line cap, join, and style value (see EmfPen)
		/// </summary>
		public override EmfPenStyle PenStyle { get => this.penStyle; set => this.penStyle = value; }

		private int width;

		/// <summary>
		/// The width of the pen, in logical units. If PenStyle specifies a cosmetic pen, 
		/// this value MUST be 1; otherwise it MUST be a positive, nonzero value.
		/// </summary>
		public int Width { get => this.width; set => this.width = value; }

		private WmfBrushStyle brushStyle;

		/// <summary>
		/// The style of the GDI object, which defines how the interior is filled. This MUST be a value in the WmfBrushStyle 
		/// enumeration ([MS-WMF] section 2.1.1.4).
		/// </summary>
		public WmfBrushStyle BrushStyle { get => this.brushStyle; set => this.brushStyle = value; }

		private int argb32ColorRef;

		/// <summary>
		/// The color of the pen.
		/// </summary>
		public override int Argb32ColorRef { get => this.argb32ColorRef; set => this.argb32ColorRef = value; }

		private EmfHatchStyle brushHatch;

		/// <summary>
		/// The hatching pattern that is defined by BrushStyle
		/// </summary>
		public EmfHatchStyle BrushHatch { get => this.brushHatch; set => this.brushHatch = value; }

		/// <summary>
		/// The number of units in StyleEntry. This value is 0 when PenStyle specifies a PS_SOLID style.
		/// </summary>
		public int NumStyleEntities
		{
			get
			{
				// A null StyleEntry counts as zero entries, matching the solid style where the
				// array is absent.
				if (this.styleEntry == null)
				{
					return 0;
				}

				return this.styleEntry.Length;
			}
		}

		private int[] styleEntry;

		/// <summary>
		/// An array of 32-bit unsigned integers that define a user-supplied line style. 
		/// This array MUST be NULL when PenStyle specifies a PS_SOLID line style; otherwise 
		/// it MUST specify an array of NumStyleEntries consecutive 32-bit unsigned integers.
		/// </summary>
		public int[] StyleEntry { get => this.styleEntry; set => this.styleEntry = value; }

		private WmfDeviceIndependentBitmap brushDibPattern;

		/// <summary>
		/// An optional device-independent bitmap (DIB) if BrushStyle is BS_PATTERN. The DIB MUST NOT exceed 64 pixels in width 
		/// or height. If BrushStyle is not BS_PATTERN, BrushDibPattern MUST be NULL.
		/// </summary>
		public WmfDeviceIndependentBitmap BrushDibPattern { get => this.brushDibPattern; set => this.brushDibPattern = value; }

		/// <inheritdoc />
		internal override MetaObject DeepCopy()
		{
			var obj = (EmfLogPenEx) base.DeepCopy();
			// The array holds ints, so Clone gives a fully independent copy. Null stays null
			// rather than becoming an empty array, and NumStyleEntities gives 0 in both cases.
			obj.StyleEntry = this.StyleEntry != null ? (int[]) this.StyleEntry.Clone() : null;
			// The pattern bitmap is deep cloned so edits to the copy's DIB do not reach the source
			// pen. A missing pattern stays null.
			obj.BrushDibPattern = this.BrushDibPattern != null ? (WmfDeviceIndependentBitmap) this.BrushDibPattern.DeepClone() : null;

			return obj;
		}
	}
}
