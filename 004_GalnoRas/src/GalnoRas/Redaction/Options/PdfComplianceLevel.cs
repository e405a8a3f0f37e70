using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Options
{
	/// <summary>
	/// Represents the values to choose PDF compliance level to save the converted document.
	/// </summary>
	[ComVisible(false)]
	public enum PdfComplianceLevel
	{
		/// <summary>
		/// Auto is the first member, so it is 0 and the default for an unset value.
		/// </summary>
		Auto,
		/// <summary>
		/// PDF/A-1a.
		/// </summary>
		PdfA1a
	}
}
