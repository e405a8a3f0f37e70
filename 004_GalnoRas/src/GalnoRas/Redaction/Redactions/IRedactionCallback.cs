using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Provides methods to control redaction algorithm through custom implementation passed to <see cref="RedactionFilter"/>.
	/// </summary>
	[ComVisible(false)]
    public interface IRedactionCallback
	{
		/// <summary>
		/// Accepts redaction based on a description provided by the specific instance of the file format.
		/// </summary>
		/// <param name="description">The redaction description</param>
		bool AcceptRedaction(RedactionDescription description);
	}
}
