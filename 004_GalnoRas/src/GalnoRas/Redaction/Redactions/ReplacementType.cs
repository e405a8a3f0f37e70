using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Provides methods to choose the replacement type.
	/// </summary>
	[ComVisible(false)]
	public enum ReplacementType
	{
		/// <summary>
		/// The string replacement.
		/// </summary>
		ReplaceString,

		/// <summary>
		/// The box drawing.
		/// </summary>
		DrawBox
	}
}
