using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
namespace GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Represents a spreadsheet sheet package.
/// </summary>
[ComVisible(false)]
public sealed class SpreadsheetSheet : CustomPackage
{
	/// <summary>
	/// Gets the sheet name.
	/// </summary>
	public string Name => GetValue("SheetName").ToClass<string>();

	/// <summary>
	/// Settable only inside the assembly; the public Name is read-only.
	/// </summary>
	internal void SetName(string value)
	{
		SetValue("SheetName", value);
	}

	/// <summary>
	/// Gets the number of the sheet.
	/// </summary>
	public int Number => GetValue("SheetNumber").ToStruct(0);

	/// <summary>
	/// Number reads 0 if this was never called.
	/// </summary>
	internal void SetNumber(int value)
	{
		SetValue("SheetNumber", value);
	}
}
