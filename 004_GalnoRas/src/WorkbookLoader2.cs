/*
 * Rewinds the stream, applies the license to the load options depending on whether any license
 * exists, then opens the workbook.
 */
using System.IO;
using Aspose.Cells;

internal static class WorkbookLoader2
{
	internal static Workbook LoadWorkbook(Stream stream, LoadOptions options)
	{
		stream.Seek(0L, SeekOrigin.Begin);
		bool licensed = GalnoRas.Annotation.License.HasLicense || GalnoRas.Annotation.License.HasMeteredLicense;
		LicenseInitializer.ApplyLicense(options, licensed);
		return new Workbook(stream, options);
	}
}
