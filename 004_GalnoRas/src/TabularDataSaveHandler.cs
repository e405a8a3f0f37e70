/*
 * Converts loaded JSON data to JSON or XML output. CanSaveTo pairs every type JsonWebLoader can
 * load with both targets. For JSON the source stream is copied through unchanged; for XML the JSON
 * text goes through a temporary workbook into a DataTable, which is written as XML. Saving page by
 * page is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using Aspose.Cells;
using Aspose.Cells.Utility;

internal sealed class TabularDataSaveHandler : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(JsonWebLoader.CanLoad, (IEnumerable<FileType>)new WebFileType[2]
	{
		WebFileType.Json,
		WebFileType.Xml
	});

	protected override void WriteOutput(IConvertibleDocument instance, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
	{
		StreamDocumentSource val = (StreamDocumentSource)instance;
		if (GetQuavaLioptions().Format == WebFileType.Json)
		{
			byte[] array = new byte[16384];
			// Rewinds first so the copy starts at the beginning even if the stream was read
			// before; data moves in 16 KB chunks.
			val.DataStream.Seek(0L, SeekOrigin.Begin);
			for (int i = val.DataStream.Read(array, 0, array.Length); i > 0; i = val.DataStream.Read(array, 0, array.Length))
			{
				stream.Write(array, 0, i);
			}
			return;
		}
		Workbook val2 = LoaderFactory2.CreateWorkbook();
		try
		{
			Worksheet val3 = val2.Worksheets[0];
			// The whole stream is decoded as UTF-8 and imported at cell 0,0 of the first sheet,
			// with arrays laid out as tables.
			JsonUtility.ImportData(Encoding.UTF8.GetString(StreamExtensions.ToByteArray(val.DataStream)), val3.Cells, 0, 0, new JsonLayoutOptions
			{
				ArrayAsTable = true
			});
			Cell lastCell = val3.Cells.LastCell;
			// The range spans from 0,0 to the last used cell, so a last cell at row 9, column 3
			// exports 10 rows by 4 columns, and the first row becomes the column names.
			System.Data.DataTable val4 = val3.Cells.CreateRange(0, 0, lastCell.Row + 1, lastCell.Column + 1).ExportDataTable(new ExportTableOptions
			{
				ExportColumnName = true
			});
			val4.TableName = val3.Name;
			val4.WriteXml(stream, true);
		}
		finally
		{
			if (val2 != null)
			{
				val2.Dispose();
			}
		}
	}

	protected override void WriteOutputPage(IConvertibleDocument instance, Stream stream, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		throw new NotSupportedException("Saving to data page by page is not supported");
	}
}
