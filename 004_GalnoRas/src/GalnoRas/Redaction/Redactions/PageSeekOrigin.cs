using System.Runtime.InteropServices;
using GalnoRas.Redaction.Integration;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Provides the options to remove pages by choosing constraints of the document.
	/// </summary>
	/// <seealso cref="IPaginatedDocument.RemovePages(PageSeekOrigin, int, int)"/>
	[ComVisible(false)]
	public enum PageSeekOrigin
	{
		/// <summary>
		/// The beginning of the document (pages are counted from the begin of the list).
		/// </summary>
		Begin,

		/// <summary>
		/// The ending of the document (pages are counted from the end of the list).
		/// </summary>
		End
	}
}
