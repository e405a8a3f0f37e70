using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

#region Classes

/// <summary>
/// Emf+ comment handler.
/// </summary>
internal sealed class EmfPlusCommentReader : EmfPlusRecordSerializer
{
	public EmfPlusCommentReader()
	{

	}

	/// <summary>
	/// Reads the specified record.
	/// </summary>
	/// <param name="record">The record.</param>
	/// <param name="reader">The reader.</param>
	/// <param name="context">The context.</param>
	/// <returns>true to keep reading.</returns>
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState context)
	{
		var emrRecord = new EmfPlusComment(record);
		emrRecord.PrivateData = reader.ReadBytes(emrRecord.DataSize);

		record = emrRecord;
		return true;
	}
}

#endregion
