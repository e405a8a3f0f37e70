/*
 * Exposes PDF export settings as public properties over a private PdfHandler created in the
 * constructor, each getter and setter forwarding to one handler method. Enum properties cast
 * between the public Grid enums and the handler's own enum types, which keeps the numeric value,
 * so matching members of the two enums need equal underlying values. GetInnerOptions hands the
 * same handler to assembly code, so values set through these properties are the ones it sees.
 */
using System;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPdfSaveOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PdfHandler options;

		public bool EmbedStandardWindowsFonts
		{
			get
			{
				return options.mgj();
			}
			set
			{
				// mgj is overloaded; the compiler picks the overload from the argument type, here
				// bool, and the other setters below use its DateTime, string, enum and two-int
				// forms.
				options.mgj(value);
			}
		}

		public GridPdfCompliance Compliance
		{
			get
			{
				// An enum cast never fails, so a handler value with no matching GridPdfCompliance
				// member comes back as an unnamed numeric value.
				return (GridPdfCompliance)options.mgl();
			}
			set
			{
				// The cast to PdfComplianceType is what selects the matching mgj overload.
				options.mgj((PdfComplianceType)value);
			}
		}

		public bool CalculateFormula
		{
			get
			{
				return options.mgo();
			}
			set
			{
				options.mgo(value);
			}
		}

		public GridPdfCompressionCore PdfCompression
		{
			get
			{
				return (GridPdfCompressionCore)options.mgp();
			}
			set
			{
				options.mgj((PdfCompressionKind)value);
			}
		}

		public DateTime CreatedTime
		{
			get
			{
				return options.mgq();
			}
			set
			{
				// Resolves to the DateTime overload of mgj.
				options.mgj(value);
			}
		}

		public string Producer
		{
			get
			{
				return options.mgr();
			}
			set
			{
				options.mgj(value);
			}
		}

		public GridPdfOptimizationType OptimizationType
		{
			get
			{
				return (GridPdfOptimizationType)options.mgs();
			}
			set
			{
				options.mgj((PdfOptimizationKind)value);
			}
		}

		public GridPdfCustomPropertiesExport CustomPropertiesExport
		{
			get
			{
				return (GridPdfCustomPropertiesExport)options.mgt();
			}
			set
			{
				options.mgj((PdfCustomPropertiesMode)value);
			}
		}

		public bool ExportDocumentStructure
		{
			get
			{
				return options.mgu();
			}
			set
			{
				options.mgu(value);
			}
		}

		public GridEmfRenderSetting EmfRenderSetting
		{
			get
			{
				return (GridEmfRenderSetting)options.aevr();
			}
			set
			{
				// Stored through aeva as an InterpolationMode2 value with the same number as the
				// chosen setting.
				options.aeva((InterpolationMode2)value);
			}
		}

		public bool DisplayDocTitle
		{
			get
			{
				return options.mgv();
			}
			set
			{
				options.mgv(value);
			}
		}

		public GridPdfFontEncoding FontEncoding
		{
			get
			{
				return (GridPdfFontEncoding)options.mgw();
			}
			set
			{
				options.mgj((PdfFontEncodingKind)value);
			}
		}

		public bool ClearData
		{
			get
			{
				return options.bash();
			}
			set
			{
				options.basi(value);
			}
		}

		public string CachedFileFolder
		{
			get
			{
				return options.basj();
			}
			set
			{
				options.basi(value);
			}
		}

		public bool ValidateMergedAreas
		{
			get
			{
				return options.bask();
			}
			set
			{
				options.basl(value);
			}
		}

		public bool MergeAreas
		{
			get
			{
				return options.basm();
			}
			set
			{
				options.basg(value);
			}
		}

		public bool CreateDirectory
		{
			get
			{
				return options.basn();
			}
			set
			{
				options.bash(value);
			}
		}

		public bool SortNames
		{
			get
			{
				return options.baso();
			}
			set
			{
				options.bask(value);
			}
		}

		public bool SortExternalNames
		{
			get
			{
				return options.basp();
			}
			set
			{
				options.basm(value);
			}
		}

		public bool RefreshChartCache
		{
			get
			{
				return options.basq();
			}
			set
			{
				options.basn(value);
			}
		}

		public bool UpdateSmartArt
		{
			get
			{
				return options.bass();
			}
			set
			{
				options.baso(value);
			}
		}

		public GridPdfSaveOptions()
		{
			// Each instance gets its own handler at construction, so the field is set before any
			// property is used.
			options = new PdfHandler();
		}

		/// <summary>
		/// Returns the live handler rather than a snapshot, so later property changes still reach
		/// it.
		/// </summary>
		internal PdfHandler GetInnerOptions()
		{
			return options;
		}

		public void SetImageResample(int desiredPPI, int jpegQuality)
		{
			// Both values go to the handler in one call to the two-int overload, with no range
			// check in this method.
			options.mgj(desiredPPI, jpegQuality);
		}
	}
}
