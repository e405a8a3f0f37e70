/*
 * Plain holder for one path resource, made up of a block id, a name and its vector path records.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Core.VectorPaths;

namespace SelneNo.FileFormats.Tiff.PathResources
{
	public class PathResource
	{
		private short blockId;

		private string name;

		private List<VectorPathRecord> records;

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
		/// The getter returns the stored list itself, so changes made through it affect this
		/// resource. It stays null until it is set.
		/// </summary>
		public List<VectorPathRecord> Records
		{
			get
			{
				return records;
			}
			set
			{
				records = value;
			}
		}
	}
}
