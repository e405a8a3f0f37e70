using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Options for image search.
	/// </summary>
	[ComVisible(false)]
	public class ImageSearchOptions
	{
		private int hashDifferences;

		private int maxResultCount;

		private ISearchDocumentFilter searchDocumentFilter;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Search.Options.ImageSearchOptions" /> class.
		/// </summary>
		public ImageSearchOptions()
		{
			// The defaults are a hash difference of 5, at most 1000 results and no filter.
			HashDifferences = 5;
			MaxResultCount = 1000;
			SearchDocumentFilter = null;
		}

		internal ImageSearchOptions(Stream stream)
		{
			HashDifferences = BinarySerializer.ReadVarInt(stream);
			MaxResultCount = BinarySerializer.ReadVarInt(stream);
			// The filter is read only when the presence flag is true. Otherwise it keeps its
			// default of null.
			if (BinarySerializer.ReadBool(stream))
			{
				SearchDocumentFilter = DocumentFilter.Load(stream);
			}
		}

		/// <summary>
		/// Gets or sets the maximum difference between query image and found image.
		/// </summary>
		/// <value>
		/// The maximum difference between query image and found image. The default value is 5.
		/// </value>
		public int HashDifferences
		{
			get
			{
				return hashDifferences;
			}
			set
			{
				hashDifferences = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of filtered search results.
		/// </summary>
		/// <value>
		/// The maximum number of filtered search results. The default value is 1000.
		/// </value>
		public int MaxResultCount
		{
			get
			{
				return maxResultCount;
			}
			set
			{
				maxResultCount = value;
			}
		}

		/// <summary>
		/// Gets or sets additional document filter <see cref="T:GalnoRas.Search.Options.ISearchDocumentFilter" />.
		/// </summary>
		/// <value>
		/// Additional document filter interface. The default value is <strong>null</strong>.
		/// </value>
		public ISearchDocumentFilter SearchDocumentFilter
		{
			get
			{
				return searchDocumentFilter;
			}
			set
			{
				searchDocumentFilter = value;
			}
		}

		/// <summary>
		/// The presence flag is written before the filter. Only a DocumentFilter can be written;
		/// any other ISearchDocumentFilter implementation fails the cast with InvalidCastException.
		/// </summary>
		internal void Serialize(Stream stream)
		{
			BinarySerializer.WriteVarInt(HashDifferences, stream);
			BinarySerializer.WriteVarInt(MaxResultCount, stream);
			BinarySerializer.Write(SearchDocumentFilter != null, stream);
			if (SearchDocumentFilter != null)
			{
				((DocumentFilter)SearchDocumentFilter).Save(stream);
			}
		}
	}
}
