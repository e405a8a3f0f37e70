/*
 * Holds the text fragments gathered for one named document field; they are added one by one
 * through AddFragment and read back as an array. The stream constructor and Save mirror each
 * other: field name, then a variable-length count, then each fragment string, so data written by
 * Save reads back in the same order.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Common
{
	/// <summary>Text fragments container. </summary>
	[ComVisible(false)]
	public class FragmentContainer
	{
		private readonly string _fieldName;

		private readonly List<string> _fragments = new List<string>();

		/// <summary>Gets specified document field name.</summary>
		public string FieldName { get { return this._fieldName; } }

		/// <summary>Gets the number of the text fragments.</summary>
		public int Count { get { return this._fragments.Count; } }

		internal FragmentContainer(string fieldName)
		{
			this._fieldName = fieldName;
		}

		internal FragmentContainer(Stream stream)
		{
			this._fieldName = BinarySerializer.ReadString(stream);
			// The count read here sets how many strings follow, so the stream must be positioned
			// at data written by Save.
			int num = BinarySerializer.ReadVarInt(stream);
			for (int index = 0; index < num; ++index)
			{
				string str = BinarySerializer.ReadString(stream);
				this._fragments.Add(str);
			}
		}

		/// <summary>Get the array of the text fragments.</summary>
		public string[] GetFragments()
		{
			// Returns a new array, so callers who change it leave the container's list untouched.
			return this._fragments.ToArray();
		}

		internal void AddFragment(string fragment)
		{
			this._fragments.Add(fragment);
		}

		internal void Save(Stream stream)
		{
			BinarySerializer.Write(this._fieldName, stream);
			BinarySerializer.WriteVarInt(this._fragments.Count, stream);
			for (int index = 0; index < this._fragments.Count; ++index)
				BinarySerializer.Write(this._fragments[index], stream);
		}
	}
}
