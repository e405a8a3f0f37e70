/*
 * Collects search output as a list of DocumentField objects shared with the FieldCollectingWriter
 * session, and converts that list to and from a binary form: a variable-length count followed by
 * each field's own serialized data.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Common
{

	/// <summary>
	/// Search result output document fields adapter.
	/// 
	/// </summary>
	[ComVisible(false)]
	public class StructureOutputAdapter : OutputAdapter
	{
		private readonly List<DocumentField> fields = new List<DocumentField>();

		/// <summary>
		/// Gets the search result converted to structure. 
		/// 
		/// </summary>
		public DocumentField[] GetResult()
		{
			return this.fields.ToArray();
		}

		internal override DataSourceKind GetOutputKind()
		{
			return DataSourceKind.Structure;
		}
			
		internal override byte[] ReadBytes()
		{
			byte[] result;
			using (MemoryStream stream = new MemoryStream())
			{
				// The count comes first so WriteBytes knows how many field records to read back;
				// for example, two fields give a count of 2 followed by both records.
				BinarySerializer.WriteVarInt(this.fields.Count, stream);
				for (int i = 0; i < this.fields.Count; i++)
				{
					this.fields[i].WriteTo(stream);
				}
				result = stream.ToArray();
			}
			return result;
		}

		internal override void WriteBytes(byte[] data)
		{
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				int num = BinarySerializer.ReadVarInt(memoryStream);
				for (int j = 0; j < num; j++)
				{
					DocumentField item = new DocumentField(memoryStream);
					// Fields are added after any already collected, not replacing them.
					this.fields.Add(item);
				}
			}
		}

		internal override IOutputSession BuildResultBuilder(string firstArgument, string secondArgument)
		{
			return new FieldCollectingWriter(base.OutputFormat, firstArgument, secondArgument, this.fields);
		}

		public StructureOutputAdapter(OutputFormat outputFormat) : base(outputFormat)
		{
		}
	}
}
