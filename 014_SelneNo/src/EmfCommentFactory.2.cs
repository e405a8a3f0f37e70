/*
 * Turns a comment record into an EmfComment whose PrivateData holds dataSize bytes. The identifier
 * the caller already read goes back in as the first four bytes, low byte first, and the rest comes
 * from the stream.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCommentFactory
{
	public EmfCommentFactory()
	{
	}
	public static bool ReadCommentRecord(ref EmfRecord record, BinaryReader reader, int dataSize, int identifier)
	{
		if (dataSize < 4)
		{
			throw new IOException("Invalid comment record data size.");
		}
		Stream stream = reader.BaseStream;
		if (stream.CanSeek && (long)dataSize - 4L > stream.Length - stream.Position)
		{
			throw new IOException("Comment record data size exceeds the stream length.");
		}
		EmfComment emfComment = new EmfComment(record)
		{
			DataSize = dataSize
		};
		byte[] array = new byte[dataSize];
		array[0] = (byte)identifier;
		array[1] = (byte)(identifier >> 8);
		array[2] = (byte)(identifier >> 16);
		array[3] = (byte)(identifier >> 24);
		int offset = 4;
		// Stream.Read may return fewer bytes than asked, so reading repeats; at end of stream the
		// loop stops and the unread tail stays zero.
		while (offset < array.Length)
		{
			int count = reader.BaseStream.Read(array, offset, array.Length - offset);
			if (count <= 0)
			{
				break;
			}
			offset += count;
		}
		emfComment.PrivateData = array;
		record = emfComment;
		return true;
	}
}
