using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	/// <summary>
	/// Represents callback for releasing stream when it was fully written.
	/// </summary>
	/// <param name="pageNumber">Page number. Page numeration starts with 0.</param>
	/// <param name="pageStream">Stream which should be released.</param>
	[ComVisible(false)]
	public delegate void ReleasePageStream(int pageNumber, Stream pageStream);
}
