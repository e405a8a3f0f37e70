/*
 * Replaces the incoming record, through the ref parameter, with an EmfPlusComment built from it
 * whose PrivateData holds the next DataSize bytes, and always reports success.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusCommentReader : EmfPlusRecordCodec
{
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
	{
		EmfPlusComment emfPlusComment = new EmfPlusComment(record);
		// BinaryReader.ReadBytes returns fewer bytes when the stream ends early, so PrivateData
		// can be shorter than DataSize.
		emfPlusComment.PrivateData = reader.ReadBytes(emfPlusComment.DataSize);
		record = emfPlusComment;
		return true;
	}
}
