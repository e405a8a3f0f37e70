/*
 * Collects the raw data of every OLE object in a spreadsheet, worksheet by worksheet in workbook
 * order, as DocumentObject items. The input is first copied to a MemoryStream and opened with the
 * format and password from the options. A workbook without OLE objects yields an empty array.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Drawing;

internal sealed class OleObjectExtractor : ExtractorBase
{
	public DocumentObject[] ExtractObjects(Stream stream, ExtractionOptions2 options)
	{
		List<DocumentObject> list = new List<DocumentObject>();
		MemoryStream memoryStream = new MemoryStream();
		StreamUtilities2.CopyStreamContents(stream, memoryStream);
		WorkbookLoadRequest loadRequest = new WorkbookLoadRequest(options.GetFormat(), options.GetPassword());
		using (WorkbookDocument workbookDocument = new WorkbookDocument(memoryStream, loadRequest, true))
		{
			foreach (Worksheet worksheet in workbookDocument.resource.Worksheets)
			{
				foreach (OleObject oleObject in worksheet.OleObjects)
				{
					List<DocumentObject> list2 = list;
					DocumentObject documentObject = new DocumentObject();
					documentObject.SetData(oleObject.ObjectData);
					list2.Add(documentObject);
				}
			}
			return list.ToArray();
		}
	}
}
