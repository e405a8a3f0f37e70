using System.Runtime.InteropServices;

namespace GalnoRas.Redaction
{
	/// <summary>
	/// Represents applied file redaction action result.
	/// </summary>
	[ComVisible(false)]
	public enum RedactionStatus
	{
		/// <summary>
		/// The action was successfully applied.
		/// </summary>
		Applied,

		/// <summary>
		/// The redaction action was partially applied because this is unavailable for some file formats.
		/// </summary>
		PartiallyApplied,

		/// <summary>
		/// The redaction action was not applied because of corrupted file or result would damage the file.
		/// </summary>
		Skipped,

		/// <summary>
		/// The redaction action was not applied because of some error.
		/// </summary>
		Failed
	}
}
