/*
 * Holds the grid's image-rendering and printing options by forwarding every property get and set
 * to one PrintImageSettings kept in impl, which the constructor creates. Enum-typed options are
 * converted between the public and internal enum types by numeric cast. SetDesiredSize and
 * setRenderSheetSet pass their arguments on to the same settings. Internal code reads back the
 * accumulated settings through GetImageSettings.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridImageOrPrintOptions
	{
		/// <summary>
		/// Assigned only in the constructor and never reassigned, so every forwarding member below
		/// works on the same settings. The attribute keeps it out of debugger variable windows.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PrintImageSettings impl;

		public bool PrintWithStatusDialog
		{
			get
			{
				return impl.PrintWithStatusDialog;
			}
			set
			{
				impl.PrintWithStatusDialog = value;
			}
		}

		public int HorizontalResolution
		{
			get
			{
				return impl.HorizontalResolution;
			}
			set
			{
				impl.HorizontalResolution = value;
			}
		}

		public int VerticalResolution
		{
			get
			{
				return impl.VerticalResolution;
			}
			set
			{
				impl.VerticalResolution = value;
			}
		}

		/// <summary>
		/// Both casts convert by underlying number, not by member name, and check no range, so the
		/// public and internal enums must keep matching values. A number with no matching member
		/// passes through as an unnamed enum value.
		/// </summary>
		public GridPrintingPageType PrintingPage
		{
			get
			{
				return (GridPrintingPageType)impl.PrintingPage;
			}
			set
			{
				impl.PrintingPage = (PrintingPageKind)value;
			}
		}

		public int Quality
		{
			get
			{
				return impl.Quality;
			}
			set
			{
				impl.Quality = value;
			}
		}

		/// <summary>
		/// Same numeric enum cast as PrintingPage, so GridImageType and ImageFormatKind values must
		/// line up one for one.
		/// </summary>
		public GridImageType ImageType
		{
			get
			{
				return (GridImageType)impl.ImageType;
			}
			set
			{
				impl.ImageType = (ImageFormatKind)value;
			}
		}

		public bool OnePagePerSheet
		{
			get
			{
				return impl.OnePagePerSheet;
			}
			set
			{
				impl.OnePagePerSheet = value;
			}
		}

		public bool AllColumnsInOnePagePerSheet
		{
			get
			{
				return impl.AllColumnsInOnePagePerSheet;
			}
			set
			{
				impl.AllColumnsInOnePagePerSheet = value;
			}
		}

		public string EmbededImageNameInSvg
		{
			get
			{
				return impl.EmbededImageNameInSvg;
			}
			set
			{
				impl.EmbededImageNameInSvg = value;
			}
		}

		public bool SVGFitToViewPort
		{
			get
			{
				return impl.SVGFitToViewPort;
			}
			set
			{
				impl.SVGFitToViewPort = value;
			}
		}

		public bool OnlyArea
		{
			get
			{
				return impl.OnlyArea;
			}
			set
			{
				impl.OnlyArea = value;
			}
		}

		public System.Drawing.Text.TextRenderingHint TextRenderingHint
		{
			get
			{
				return impl.TextRenderingHint;
			}
			set
			{
				impl.TextRenderingHint = value;
			}
		}

		public System.Drawing.Drawing2D.SmoothingMode SmoothingMode
		{
			get
			{
				return impl.SmoothingMode;
			}
			set
			{
				impl.SmoothingMode = value;
			}
		}

		public bool Transparent
		{
			get
			{
				return impl.Transparent;
			}
			set
			{
				impl.Transparent = value;
			}
		}

		public System.Drawing.Imaging.PixelFormat PixelFormat
		{
			get
			{
				return impl.PixelFormat;
			}
			set
			{
				impl.PixelFormat = value;
			}
		}

		public bool IsFontSubstitutionCharGranularity
		{
			get
			{
				return impl.IsFontSubstitutionCharGranularity;
			}
			set
			{
				impl.IsFontSubstitutionCharGranularity = value;
			}
		}

		public int PageIndex
		{
			get
			{
				return impl.PageIndex;
			}
			set
			{
				impl.PageIndex = value;
			}
		}

		public int PageCount
		{
			get
			{
				return impl.PageCount;
			}
			set
			{
				impl.PageCount = value;
			}
		}

		/// <summary>
		/// Both dimensions go to the settings in a single call, unchanged and unchecked here.
		/// </summary>
		public void SetDesiredSize(int desiredWidth, int desiredHeight)
		{
			impl.SetDesiredSize(desiredWidth, desiredHeight);
		}

		public bool IsOptimized
		{
			get
			{
				return impl.IsOptimized;
			}
			set
			{
				impl.IsOptimized = value;
			}
		}

		public string DefaultFont
		{
			get
			{
				return impl.DefaultFont;
			}
			set
			{
				impl.DefaultFont = value;
			}
		}

		public bool CheckWorkbookDefaultFont
		{
			get
			{
				return impl.CheckWorkbookDefaultFont;
			}
			set
			{
				impl.CheckWorkbookDefaultFont = value;
			}
		}

		public bool OutputBlankPageWhenNothingToPrint
		{
			get
			{
				return impl.OutputBlankPageWhenNothingToPrint;
			}
			set
			{
				impl.OutputBlankPageWhenNothingToPrint = value;
			}
		}

		/// <summary>
		/// Numeric enum cast in both directions, with the same matching-value rule as PrintingPage.
		/// </summary>
		public GridlineType GridlineType
		{
			get
			{
				return (GridlineType)impl.GridlineType;
			}
			set
			{
				impl.GridlineType = (GridlineStyle)value;
			}
		}

		/// <summary>
		/// Numeric cast between GridTextCrossType and TextCrossKind, with the same matching-value
		/// rule as PrintingPage.
		/// </summary>
		public GridTextCrossType TextCrossType
		{
			get
			{
				return (GridTextCrossType)impl.TextCrossType;
			}
			set
			{
				impl.TextCrossType = (TextCrossKind)value;
			}
		}

		public System.Drawing.Imaging.EmfType EmfType
		{
			get
			{
				return impl.EmfType;
			}
			set
			{
				impl.EmfType = value;
			}
		}

		/// <summary>
		/// The only place impl is assigned, so all accessors have settings to forward to as soon as
		/// the object exists.
		/// </summary>
		public GridImageOrPrintOptions()
		{
			impl = new PrintImageSettings();
		}

		/// <summary>
		/// Lets internal rendering or printing code take the settings built up through this
		/// wrapper. It returns impl directly, with no validation.
		/// </summary>
		internal PrintImageSettings GetImageSettings()
		{
			return impl;
		}

		/// <summary>
		/// Each call builds a new SheetSelection from the given sheet index array and passes it on.
		/// The array itself is not inspected here.
		/// </summary>
		public void setRenderSheetSet(int[] sheets)
		{
			impl.setRenderSheetSet(new SheetSelection(sheets));
		}
	}
}
