using System.Collections.Generic;
using SelneNo.FileFormats.Core.VectorPaths;

namespace SelneNo.FileFormats.Tiff.PathResources
{
	/// <summary>
	/// Path resource class.
	/// </summary>
	public class PathResource
	{
		private short blockId;

		private string name;

		private List<VectorPathRecord> records;

		/// <summary>
		/// Gets or sets the blocks identifier.
		/// </summary>
		/// <value>
		/// The blocks identifier.
		/// </value>
		public short BlockId
		{
			get
			{
				return blockId;
			}
			set
			{
				blockId = value;
			}
		}
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		/// <summary>
		/// Gets or sets the records.
		/// </summary>
		/// <value>
		/// The records.
		/// </value>
		public List<VectorPathRecord> Records
		{
			get
			{
				return records;
			}
			// The given list itself is stored, with no copy and no null check. Later edits to that
			// list show through Records, and null is kept as is.
			set
			{
				records = value;
			}
		}
	}
}
