namespace GalnoRas.Assembly
{
	/// <summary>
	/// Enumerates supported file formats.
	/// </summary>
	public enum FileFormat
	{
		/// <summary>
		/// Unspecified file format.
		/// </summary>
		Unspecified = 0,

		/// <summary>
		/// The Microsoft Word 97-2003 Document format.
		/// </summary>
		Doc = 1,

		/// <summary>
		/// The Microsoft Word 97-2003 Template format.
		/// </summary>
		Dot = 2,

		/// <summary>
		/// The Microsoft Word 2007+ Document format.
		/// </summary>
		Docx = 3,

		/// <summary>
		/// The Microsoft Word 2007+ Macro-Enabled Document format.
		/// </summary>
		Docm = 4,

		/// <summary>
		/// The Microsoft Word 2007+ Template format.
		/// </summary>
		Dotx = 5,

		/// <summary>
		/// The Microsoft Word 2007+ Macro-Enabled Template format.
		/// </summary>
		Dotm = 6,

		/// <summary>
		/// The flat OPC Document format.
		/// </summary>
		FlatOpc = 7,

		/// <summary>
		/// The flat OPC Macro-Enabled Document format.
		/// </summary>
		FlatOpcMacroEnabled = 8,

		/// <summary>
		/// The flat OPC Template format.
		/// </summary>
		FlatOpcTemplate = 9,

		/// <summary>
		/// The flat OPC Macro-Enabled Template format.
		/// </summary>
		FlatOpcTemplateMacroEnabled = 10,

		/// <summary>
		/// The Microsoft Word 2003 WordprocessingML format.
		/// </summary>
		WordML = 11,

		/// <summary>
		/// The OpenOffice.org Writer ODF format.
		/// </summary>
		Odt = 12,

		/// <summary>
		/// The OpenOffice.org Writer ODF Template format.
		/// </summary>
		Ott = 13,

		/// <summary>
		/// The Microsoft Excel 97-2003 format.
		/// </summary>
		Xls = 14,

		/// <summary>
		/// The Microsoft Excel 2007+ format.
		/// </summary>
		Xlsx = 15,

		/// <summary>
		/// The Microsoft Excel 2007+ Macro-Enabled format.
		/// </summary>
		Xlsm = 16,

		/// <summary>
		/// The Microsoft Excel 2007+ Template format.
		/// </summary>
		Xltx = 17,

		/// <summary>
		/// The Microsoft Excel 2007+ Macro-Enabled Template format.
		/// </summary>
		Xltm = 18,

		/// <summary>
		/// The Microsoft Excel 2007+ Macro-Enabled Add-In format.
		/// </summary>
		Xlam = 19,

		/// <summary>
		/// The Microsoft Excel 2007+ Binary Workbook format.
		/// </summary>
		Xlsb = 20,

		/// <summary>
		/// The Microsoft Excel 2003 Spreadsheet format.
		/// </summary>
		SpreadsheetML = 21,

		/// <summary>
		/// The OpenOffice.org Calc format.
		/// </summary>
		Ods = 22,

		/// <summary>
		/// The Microsoft PowerPoint 97-2003 Presentation format.
		/// </summary>
		Ppt = 23,

		/// <summary>
		/// The Microsoft PowerPoint 97-2003 Presentation Show format.
		/// </summary>
		Pps = 24,

		/// <summary>
		/// The Microsoft PowerPoint 2007+ Presentation format.
		/// </summary>
		Pptx = 25,

		/// <summary>
		/// The Microsoft PowerPoint 2007+ Macro-Enabled Presentation format.
		/// </summary>
		Pptm = 26,

		/// <summary>
		/// The Microsoft PowerPoint 2007+ Presentation Show format.
		/// </summary>
		Ppsx = 27,

		/// <summary>
		/// The Microsoft PowerPoint 2007+ Macro-Enabled Presentation Show format.
		/// </summary>
		Ppsm = 28,

		/// <summary>
		/// The Microsoft PowerPoint 2007+ Presentation Template format.
		/// </summary>
		Potx = 29,

		/// <summary>
		/// The Microsoft PowerPoint 2007+ Macro-Enabled Presentation Template format.
		/// </summary>
		Potm = 30,

		/// <summary>
		/// The OpenOffice.org Impress format.
		/// </summary>
		Odp = 31,

		/// <summary>
		/// The Microsoft Outlook Message (.msg) format with the ANSI encoding.
		/// </summary>
		MsgAscii = 32,

		/// <summary>
		/// The Microsoft Outlook Message (.msg) format with the Unicode encoding.
		/// </summary>
		MsgUnicode = 33,

		/// <summary>
		/// The EML format.
		/// </summary>
		Eml = 34,

		/// <summary>
		/// The EMLX format.
		/// </summary>
		Emlx = 35,

		/// <summary>
		/// The Rich Text format.
		/// </summary>
		Rtf = 36,

		/// <summary>
		/// The text format.
		/// </summary>
		Text = 37,

		/// <summary>
		/// The XML format.
		/// </summary>
		Xml = 38,

		/// <summary>
		/// The individual XAML format.
		/// </summary>
		Xaml = 39,

		/// <summary>
		/// The XAML package format.
		/// </summary>
		XamlPackage = 40,

		/// <summary>
		/// The Html format.
		/// </summary>
		Html = 41,

		/// <summary>
		/// The MHtml format.
		/// </summary>
		Mhtml = 42,

		/// <summary>
		/// The XPS format.
		/// </summary>
		Xps = 43,

		/// <summary>
		/// The OpenXPS format.
		/// </summary>
		OpenXps = 44,

		/// <summary>
		/// The PDF format.
		/// </summary>
		Pdf = 45,

		/// <summary>
		/// The Epub format.
		/// </summary>
		Epub = 46,

		/// <summary>
		/// The PostScript format.
		/// </summary>
		Ps = 47,

		/// <summary>
		/// The PCL format.
		/// </summary>
		Pcl = 48,

		/// <summary>
		/// The Svg format.
		/// </summary>
		Svg = 49,

		/// <summary>
		/// The Tiff format.
		/// </summary>
		Tiff = 50,

		/// <summary>
		/// The Markdown format.
		/// </summary>
		Markdown = 51,
		
		/// <summary>
		/// The Microsoft PowerPoint 97-2003 Template format.
		/// </summary>
		Pot = 52,

		/// <summary>
		/// The OpenOffice.org Impress Template format.
		/// </summary>
		Otp = 53,

		/// <summary>
		/// The Microsoft Excel 97-2003 Template format.
		/// </summary>
		Xlt = 54,
	}
}
