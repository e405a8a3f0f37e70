/*
 * Exposes image and print settings for the grid as public properties, each reading from or writing
 * to one RenderOptions5 instance created in the constructor. No property keeps its own state:
 * getters and setters forward straight to a field or methods of that instance, so values set here
 * are what GetSettings returns. Enum-typed properties convert between the grid's public enums and
 * internal enums by numeric cast.
 */
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Aspose.Cells;
using Aspose.Cells.GridDesktop;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridImageOrPrintOptions
	{
		/// <summary>
		/// Hidden from debugger variable windows; every property forwards to this object, which is
		/// assigned only in the constructor.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RenderOptions5 settings;

		public bool PrintWithStatusDialog
		{
			get
			{
				return settings.bncj;
			}
			set
			{
				settings.bncj = value;
			}
		}

		/// <summary>
		/// Returns the backing settings object that every property reads and writes, for use by
		/// internal code.
		/// </summary>
		internal RenderOptions5 GetSettings()
		{
			return settings;
		}

		public int HorizontalResolution
		{
			get
			{
				return settings.bnej();
			}
			// Many setters call the same overloaded method name with different argument types, so
			// the static type of the argument selects which setting is written; changing a
			// parameter type or cast would send the value to a different setting.
			set
			{
				settings.bnef(value);
			}
		}

		public int VerticalResolution
		{
			get
			{
				return settings.bnek();
			}
			set
			{
				settings.bneg(value);
			}
		}

		public GridPrintingPageType PrintingPage
		{
			get
			{
				return (GridPrintingPageType)settings.bneo();
			}
			// The cast keeps the numeric value, so each GridPrintingPageType member must have the
			// same number as the matching PrintOrder member.
			set
			{
				settings.bnef((PrintOrder)value);
			}
		}

		public int Quality
		{
			get
			{
				return settings.bnep();
			}
			set
			{
				settings.bneh(value);
			}
		}

		public GridImageType ImageType
		{
			get
			{
				return (GridImageType)settings.bneq();
			}
			// Enum casts do not validate, so an ImageType value with no matching ImageFormatCode
			// member passes through as its bare number.
			set
			{
				settings.bnef((ImageFormatCode)value);
			}
		}

		public bool OnePagePerSheet
		{
			get
			{
				return settings.bnet();
			}
			set
			{
				settings.bneh(value);
			}
		}

		public bool AllColumnsInOnePagePerSheet
		{
			get
			{
				return settings.bneu();
			}
			set
			{
				settings.bnei(value);
			}
		}

		public string EmbededImageNameInSvg
		{
			get
			{
				return settings.bnex();
			}
			set
			{
				settings.bnef(value);
			}
		}

		public bool SVGFitToViewPort
		{
			get
			{
				return settings.bney();
			}
			set
			{
				settings.bnes(value);
			}
		}

		public bool OnlyArea
		{
			get
			{
				return settings.bnez();
			}
			set
			{
				settings.bnet(value);
			}
		}

		public TextRenderingHint TextRenderingHint
		{
			get
			{
				return settings.bnfa();
			}
			set
			{
				settings.bnef(value);
			}
		}

		public SmoothingMode SmoothingMode
		{
			get
			{
				return settings.bnfb();
			}
			set
			{
				settings.bnef(value);
			}
		}

		public bool Transparent
		{
			get
			{
				return settings.bnfc();
			}
			set
			{
				settings.bneu(value);
			}
		}

		public PixelFormat PixelFormat
		{
			get
			{
				return settings.bnfd();
			}
			set
			{
				settings.bnef(value);
			}
		}

		public bool IsFontSubstitutionCharGranularity
		{
			get
			{
				return settings.bnfg();
			}
			set
			{
				settings.bney(value);
			}
		}

		public int PageIndex
		{
			get
			{
				return settings.bnfi();
			}
			set
			{
				settings.bnei(value);
			}
		}

		public int PageCount
		{
			get
			{
				return settings.bnfj();
			}
			set
			{
				settings.bnes(value);
			}
		}

		public bool IsOptimized
		{
			get
			{
				return settings.bnfk();
			}
			set
			{
				settings.bnfc(value);
			}
		}

		public string DefaultFont
		{
			get
			{
				return settings.bnfl();
			}
			set
			{
				settings.bneg(value);
			}
		}

		public bool CheckWorkbookDefaultFont
		{
			get
			{
				return settings.bnfm();
			}
			set
			{
				settings.bnfg(value);
			}
		}

		public bool OutputBlankPageWhenNothingToPrint
		{
			get
			{
				return settings.bnfn();
			}
			set
			{
				settings.bnfh(value);
			}
		}

		public GridlineType GridlineType
		{
			get
			{
				return (GridlineType)settings.bnfo();
			}
			// GridlineType is stored as GridlineValue by integer value, so both enums must keep
			// matching numbers.
			set
			{
				settings.bnef((GridlineValue)value);
			}
		}

		public GridTextCrossType TextCrossType
		{
			get
			{
				return (GridTextCrossType)settings.bnfp();
			}
			// GridTextCrossType maps onto CellKind6 by integer value in the same way.
			set
			{
				settings.bnef((CellKind6)value);
			}
		}

		public EmfType EmfType
		{
			get
			{
				return settings.bnfq();
			}
			set
			{
				settings.bnef(value);
			}
		}

		/// <summary>
		/// Each options object gets its own new settings instance, so separately constructed
		/// options do not share values.
		/// </summary>
		public GridImageOrPrintOptions()
		{
			settings = new RenderOptions5();
		}

		/// <summary>
		/// Both dimensions go to settings in one call; nothing here checks their range, so zero or
		/// negative sizes are passed on as given.
		/// </summary>
		public void SetDesiredSize(int desiredWidth, int desiredHeight)
		{
			settings.bnef(desiredWidth, desiredHeight);
		}

		/// <summary>
		/// The sheet index array is wrapped in a CodecHelper before it is stored; a null or empty
		/// array is passed on without any check here.
		/// </summary>
		public void setRenderSheetSet(int[] sheets)
		{
			settings.bnef(new CodecHelper(sheets));
		}
	}
}
