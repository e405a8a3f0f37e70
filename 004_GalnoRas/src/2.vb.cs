/*
 * Renders a workbook as one self-contained HTML page: each sheet is saved to HTML on its own,
 * escaped and embedded as the srcdoc of an iframe, and a bar of buttons along the bottom switches
 * between them. WritePage writes the page shell, then the content divs, then the buttons, then a
 * script that toggles active classes. Content ids and button handlers share the same 1-based
 * numbers, and only number 1 starts with the active classes, so the first sheet shows on load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Cells;

internal sealed class WorksheetHtmlWriter : HtmlViewerBase
{
	private readonly PrintRangeUtility printRangeUtility;

	private PrintRangeUtility GetPrintRangeUtility()
	{
		return printRangeUtility;
	}

	protected internal override void WritePage(int pageNumber, Stream b)
	{
		// One entry per sheet, in tab order; the same list drives both the content divs and the
		// buttons, so their numbering lines up.
		System.Collections.Generic.List<SheetImageRenderer2> values = GetPrintRangeUtility().bkvs();
		StreamWriter streamWriter = new StreamWriter(b, System.Text.Encoding.UTF8);
		// The CSS hides every content div except the one with the active class, and pins the
		// button bar into the bottom 35px that the container leaves free.
		streamWriter.Write("<!DOCTYPE html><html style=\"width:100%;height:100%;padding:0;margin:0\"><head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1\"><style> .__gdv_ws_container { height: calc(100vh - 35px) } .__gdv_ws_content { display: none; } .__gdv_ws_content_active { display: flex !important; } .__gdv_ws_content>iframe { flex: 1; height: calc(100vh - 35px); border: none; } .__gdv_ws_link_container { display: flex; width: 100%; background-color: #e6e6e6; position: absolute; bottom: 0; } .__gdv_ws_link { background-color: #fff; float: left; border: none; outline: 0; cursor: pointer; font-size: 14px; flex: none; height: 35px; color: #554f4e; border-top: solid; border-right: solid; border-width: 1px; } .__gdv_ws_link_active { font-weight: 700; color: #217346 !important; border-top: none !important; border-right: solid !important; border-width: 1px !important; border-bottom: solid !important } .__gdv_ws_link:hover { text-shadow: 1px 0 0 #000 } .__gdv_ws_link_active:hover { text-shadow: none !important; } </style></head><body style=\"width:100%;height:100%;padding:0;margin:0\"><div class=\"__gdv_ws_container\">");
		WriteSheetContents(values, streamWriter);
		streamWriter.Write("</div><div class=\"__gdv_ws_link_container\">");
		WriteSheetLinks(values, streamWriter);
		streamWriter.Write("</div><script>function __gdv_show_worksheet(wsLink, id) { var wsContents = document.getElementsByClassName(\"__gdv_ws_content\"); for (var i = 0; i < wsContents.length; i++) { wsContents[i].classList.remove(\"__gdv_ws_content_active\"); } var wsLinks = document.getElementsByClassName(\"__gdv_ws_link\"); for (var i = 0; i < wsLinks.length; i++) { wsLinks[i].classList.remove(\"__gdv_ws_link_active\"); } var wsContents = document.getElementById(id); wsContents.classList.add(\"__gdv_ws_content_active\"); wsLink.classList.add(\"__gdv_ws_link_active\"); } </script></body></html>");
		// Flushed rather than disposed, because disposing the StreamWriter would also close the
		// caller's stream b.
		streamWriter.Flush();
	}

	private static void WriteSheetLinks(System.Collections.Generic.List<SheetImageRenderer2> linkedTables, StreamWriter defaultStreamWriter)
	{
		string empty = string.Empty;
		int num = 1;
		while (num <= linkedTables.Count)
		{
			SheetImageRenderer2 val = linkedTables[num - 1];
			// Only the first button starts active, matching the first content div; with three
			// sheets the buttons target __gdv_ws_content_1 to __gdv_ws_content_3.
			string text = ((num == 1) ? "__gdv_ws_link_active" : string.Empty);
			empty = text;
			// The sheet name is HTML-encoded because it is written as element text.
			defaultStreamWriter.Write("<button class=\"{0} __gdv_ws_link\" onclick=\"__gdv_show_worksheet(this, '__gdv_ws_content_{1}')\">{2}</button>", empty, num, System.Net.WebUtility.HtmlEncode(val.GetSheetName()));
			num++;
		}
	}

	private void WriteSheetContents(System.Collections.Generic.List<SheetImageRenderer2> linkedTables, StreamWriter defaultStreamWriter)
	{
		for (int num = 1; num <= linkedTables.Count; num++)
		{
			// Options are built per sheet because the CSS prefix depends on the sheet number.
			HtmlSaveOptions htmlSaveOptions = CreateSaveOptions(num);
			SheetImageRenderer2 val = linkedTables[num - 1];
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				// Each sheet renders into its own buffer, which the finally block disposes even
				// when saving or reading fails.
				val.SaveWorkbook(memoryStream, htmlSaveOptions);
				string contents = StreamHelpers2.ReadAllText(memoryStream, null);
				string text = PrepareForSrcdoc(contents);
				string text2 = ((num == 1) ? "__gdv_ws_content_active" : string.Empty);
				defaultStreamWriter.Write("<div id=\"__gdv_ws_content_{0}\" class=\"__gdv_ws_content {1}\"><iframe srcdoc=\"{2}\"></iframe></div>", num, text2, text);
			}
			finally
			{
				memoryStream.Dispose();
			}
		}
	}

	/// <summary>
	/// Makes a full HTML document fit inside a double-quoted srcdoc attribute. Ampersands are
	/// escaped so that attribute decoding gives them back, line breaks are dropped, and double
	/// quotes become single quotes so the attribute is not closed early. The margin reset is added
	/// only when the text contains a literal &lt;/head&gt;.
	/// </summary>
	private string PrepareForSrcdoc(string htmlString)
	{
		string result = htmlString;
		StringBuilder result2 = new StringBuilder(result);
		result2.Replace("&", "&amp;");
		result2.Replace("\r\n", string.Empty);
		result2.Replace("\n", string.Empty);
		result2.Replace("\"", "'");
		result2.Replace("</head>", "<style>body{margin:0}</style></head>");
		return result2.ToString();
	}

	/// <summary>
	/// Exports only the print area of the active worksheet and inlines images as base64, so the
	/// iframe needs no side files; the other settings come from the conversion options, and the
	/// cell CSS prefix comes from GetResourceString for this sheet number.
	/// </summary>
	private HtmlSaveOptions CreateSaveOptions(int sheetIndex)
	{
		HtmlSaveOptions htmlSaveOptions = new HtmlSaveOptions(SaveFormat.Html)
		{
			ExportPrintAreaOnly = true,
			ExportActiveWorksheetOnly = true,
			ExportImagesAsBase64 = true,
			ExportDataOptions = HtmlExportDataOptions.All
		};
		htmlSaveOptions.DefaultFontName = ConversionOptions.DefaultFontName;
		htmlSaveOptions.IsExportComments = ConversionOptions.RenderComments;
		htmlSaveOptions.ExportHeadings = ConversionOptions.SpreadsheetOptions.RenderHeadings;
		htmlSaveOptions.ExportExtraHeadings = true;
		htmlSaveOptions.ExportGridLines = ConversionOptions.SpreadsheetOptions.RenderGridLines;
		htmlSaveOptions.HtmlCrossStringType = PrintRangeUtility.ToHtmlCrossType(ConversionOptions.SpreadsheetOptions.TextOverflowMode);
		htmlSaveOptions.CellCssPrefix = GetResourceString(sheetIndex);
		return htmlSaveOptions;
	}
}
