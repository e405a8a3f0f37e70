/*
 * Describes a spreadsheet file type by adding the specific spreadsheet format to the base
 * file-type data, which is always FileFormat.Spreadsheet.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
namespace GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Represents a spreadsheet format metadata package.
/// </summary>
[ComVisible(false)]
public class SpreadsheetTypePackage : FileTypePackage
{
	internal SpreadsheetTypePackage(string extension, SpreadsheetFormat spreadsheetFormat, string mimeType)
		: base(FileFormat.Spreadsheet, extension, mimeType)
	{
		SetSpreadsheetFormat(spreadsheetFormat);
	}

	/// <summary>
	/// Gets the file format.
	/// </summary>
	public SpreadsheetFormat SpreadsheetFormat => (SpreadsheetFormat)GetValue("SpreadsheetFileFormat").ToStruct(0);

	private void SetSpreadsheetFormat(SpreadsheetFormat spreadsheetFormat)
	{
		// The format is stored as an int, and the getter casts it back, giving format value 0 when
		// unset.
		SetValue("SpreadsheetFileFormat", (int)spreadsheetFormat);
	}
}
