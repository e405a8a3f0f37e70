using System.Runtime.InteropServices;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Common
{
	/// <summary>Document text extractor settings.</summary>
	[ComVisible(false)]
	public class ExtractorSettings
	{
		/// <summary>Gets or sets the indexing mode.</summary>
		public IndexType IndexType { get; set; }

		internal ExtractorSettings()
		{
			// New settings start with the normal index type until the caller sets another.
			this.IndexType = IndexType.NormalIndex;
		}
	}
}
