using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
namespace GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Represents a field package.
/// </summary>
[ComVisible(false)]
public class WordProcessingField : CustomPackage
{
	/// <summary>
	/// Gets the field code.
	/// </summary>
	public string Code => GetValue("FieldCode").ToClass<string>();

	/// <summary>
	/// Code and result are set only inside the assembly; both public properties are read-only.
	/// </summary>
	internal void SetCode(string value)
	{
		SetValue("FieldCode", value);
	}

	/// <summary>
	/// Gets the field result.
	/// </summary>
	public string Result => GetValue("FieldResult").ToClass<string>();

	internal void SetResult(string value)
	{
		SetValue("FieldResult", value);
	}
}
