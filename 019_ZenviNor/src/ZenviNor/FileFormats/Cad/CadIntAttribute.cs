using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad
{
	/// <summary>
	/// Marker type with no members of its own; all value handling comes from
	/// CadSingleValueProperty.
	/// </summary>
	[ComVisible(false)]
	public class CadIntAttribute : CadSingleValueProperty
	{
	}
}
