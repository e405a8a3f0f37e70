using System;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Defines options on how to save pdf files.
	/// </summary>
	public class GridPdfSaveOptions
	{
		/// <summary>
		/// No option value is stored in this class. Every property reads and writes the core, so
		/// the defaults are whatever PdfSaveCore starts with.
		/// </summary>
		private PdfSaveCore m_pdfSaveOptions;

		/// <summary>
		/// Constructor.
		/// </summary>
		public GridPdfSaveOptions()
		{
			m_pdfSaveOptions = new PdfSaveCore();
		}

		internal PdfSaveCore GetInternalOptions()
		{
			// Returns the live instance, not a copy, so properties set afterwards still change
			// what the caller holds.
			return m_pdfSaveOptions;
		}

		/// <summary>
		/// Specifies whether embed the standard Windows fonts into pdf when rendering a spreadsheet to pdf.
		/// </summary>
		public bool EmbedStandardWindowsFonts
		{
			get
			{
				return m_pdfSaveOptions.atdp();
			}

			set
			{ 
				// Many setters share one name (atdp, atko, atkn and others) and differ only by
				// parameter type. The argument's static type picks which setting is written.
				m_pdfSaveOptions.atdp(value);
			}
		}

		/// <summary>
		/// Specifies the PDF compliance version in that the output files will be compatible.
		/// </summary>
		public GridPdfCompliance Compliance
		{
			get
			{ 
				// The Grid enums are converted by numeric value, never by member name. Each must
				// keep the same underlying values as its core counterpart, or a choice maps to a
				// different member.
				return (GridPdfCompliance)m_pdfSaveOptions.atdr(); 
			}

			set
			{ 
				// The cast is what selects the compliance overload of atdp. An enum does not
				// convert implicitly, so without the cast the call would not compile.
				m_pdfSaveOptions.atdp((PdfCompliance)value);
			}
		}

		/// <summary>
		/// Specifies whether calulate formulas before rendering a spreadsheet to pdf.
		/// </summary>
		public bool CalculateFormula
		{
			get
			{
				return m_pdfSaveOptions.atdu(); 
			}

			set
			{ 
				m_pdfSaveOptions.atdu(value);
			}
		}

		/// <summary>
		/// Specifies the Pdf compression in that the output files will be compression.
		/// </summary>
		public GridPdfCompressionCore PdfCompression
		{
			get
			{
				return (GridPdfCompressionCore)m_pdfSaveOptions.atdv(); 
			}

			set
			{
				// The same cast-by-value rule applies here: each GridPdfCompressionCore value must
				// equal the CompressionType2 value it stands for.
				m_pdfSaveOptions.atdp((CompressionType2)value);
			}
		}
/// <summary>
		/// Do image resample when rendering.
		/// </summary>
		/// <param name="desiredPPI">Desired PPI</param>
		/// <param name="jpegQuality">Jpeg quality.</param>
		public void SetImageResample(int desiredPPI, int jpegQuality)
		{
			// Both values go to the core unchanged, and this class checks neither range.
			m_pdfSaveOptions.atdp(desiredPPI, jpegQuality);
		}

		/// <summary>
		/// Specifies the created time when rendering.
		/// </summary>
		public DateTime CreatedTime
		{
			get
			{
				return m_pdfSaveOptions.atdw();
			}

			set
			{
				m_pdfSaveOptions.atdp(value);
			}
		}

		/// <summary>
		/// Specifies the producer when creating pdf with PdfSaveOptions.
		/// </summary>
		public string Producer
		{
			get
			{
				return m_pdfSaveOptions.atdx(); 
			}

			set
			{ 
				m_pdfSaveOptions.atdp(value);
			}
		}

		/// <summary>
		/// Optimize the result pdf MinimumSize or default size.
		/// </summary>
		public GridPdfOptimizationType OptimizationType
		{
			get
			{
				return (GridPdfOptimizationType)m_pdfSaveOptions.atdy();
			}

			set
			{
				m_pdfSaveOptions.atdp((PdfOptimizationKind)value);
			}
		}

		/// <summary>
		/// Constains the pdf custom poperty export style.
		/// </summary>
		public GridPdfCustomPropertiesExport CustomPropertiesExport
		{
			get
			{
				return (GridPdfCustomPropertiesExport)m_pdfSaveOptions.atdz();
			}

			set
			{
				m_pdfSaveOptions.atdp((PdfCustomPropsMode)value);
			}
		}

		/// <summary>
		/// Specify whether export document structure.
		/// </summary>
		public bool ExportDocumentStructure
		{
			get
			{
				return m_pdfSaveOptions.atea();
			}

			set
			{
				m_pdfSaveOptions.atea(value);
			}
		}

		/// <summary>
		/// Constains EMF render setting.
		/// </summary>
		public GridEmfRenderSetting EmfRenderSetting
		{
			get
			{
				return (GridEmfRenderSetting)m_pdfSaveOptions.aesx();
			}

			set
			{
				m_pdfSaveOptions.aesg((EmfRenderMode)value);
			}
		}

		/// <summary>
		/// Represents whether to display the document title bar maximized.
		/// </summary>
		public bool DisplayDocTitle
		{
			get
			{
				return m_pdfSaveOptions.ateb();
			}

			set
			{
				m_pdfSaveOptions.ateb(value);
			}
		}

		/// <summary>
		/// Gets/sets the font encoding.
		/// </summary>
		public GridPdfFontEncoding FontEncoding
		{
			get
			{
				return (GridPdfFontEncoding)m_pdfSaveOptions.atec();
			}

			set
			{
				m_pdfSaveOptions.atdp((PdfFontEncodingKind)value);
			}
		}

		/// <summary>
		/// Specifies whether clear cached file and folder when convert large data to pdf not use memory.
		/// </summary>
		public bool ClearData
		{
			get
			{
				return m_pdfSaveOptions.atkn();
			}

			set
			{
				m_pdfSaveOptions.atko(value);
			}
		}

		/// <summary>
		/// The path of temp files when save large files to pdf.
		/// </summary>
		public string CachedFileFolder
		{
			get
			{
				return m_pdfSaveOptions.atkp();
			}

			set
			{
				m_pdfSaveOptions.atko(value);
			}
		}

		/// <summary>
		/// Specifies whether valildate the areas be overlapped and remove the repeated cells.
		/// </summary>
		public bool ValidateMergedAreas
		{
			get
			{
				return m_pdfSaveOptions.atkq();
			}
			set
			{
				m_pdfSaveOptions.atkr(value);
			}
		}

		/// <summary>
		/// Specifies whether merge the areas when rendering and converting.
		/// </summary>
		public bool MergeAreas
		{
			get
			{
				return m_pdfSaveOptions.atks();
			}

			set
			{
				m_pdfSaveOptions.atkm(value);
			}
		}

		/// <summary>
		/// Specifies whether create directory when saving file.
		/// </summary>
		public bool CreateDirectory
		{
			get
			{
				return m_pdfSaveOptions.atkt();
			}
			set
			{
				m_pdfSaveOptions.atkn(value);
			}
		}

		/// <summary>
		/// Specifies whether sort the names when rendering to PDF.
		/// </summary>
		public bool SortNames
		{
			get
			{
				return m_pdfSaveOptions.atku();
			}
			set
			{
				m_pdfSaveOptions.atkq(value);
			}
		}

		/// <summary>
		/// Specifies whether sort global external names when render pdf, use primitive order.
		/// </summary>
		public bool SortExternalNames
		{
			get
			{
				return m_pdfSaveOptions.atkv();
			}

			set
			{
				m_pdfSaveOptions.atks(value);
			}
		}

		/// <summary>
		/// Specifies whether refresh chart when rendering and converting.
		/// </summary>
		public bool RefreshChartCache
		{
			get
			{
				return m_pdfSaveOptions.atkw();
			}

			set
			{
				m_pdfSaveOptions.atkt(value);
			}
		}

		/// <summary>
		/// Specifies whether update the SmartArt when renderring.
		/// </summary>
		public bool UpdateSmartArt
		{
			get
			{
				return m_pdfSaveOptions.atkz();
			}

			set
			{
				m_pdfSaveOptions.atku(value);
			}
		}
	}
}
