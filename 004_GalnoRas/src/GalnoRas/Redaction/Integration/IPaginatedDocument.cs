using System.Runtime.InteropServices;
using GalnoRas.Redaction.Redactions;
using GalnoRas.Redaction.Redactions.CleanUp;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to work with document pages.
	/// </summary>
	[ComVisible(false)]
	public interface IPaginatedDocument
	{
		/// <summary>
		/// Removes pages from the document.
		/// </summary>
		/// <param name="origin">The origin to seek from. Constraint to start or end pages of the document.</param>
		/// <param name="index">The zero-based index for removing pages. Next pages will be offset.</param>
		/// <param name="count">The number of pages to remove.</param>
		RedactionResult RemovePages(PageSeekOrigin origin, int index, int count);
	}
}
