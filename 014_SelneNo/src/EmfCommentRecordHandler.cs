/*
 * Reads and writes EMF comment records. ReadRecord takes a size and an identifier from the stream,
 * then sends both to a reader chosen by the identifier. WriteRecord serializes only EMF+ comments
 * into a memory buffer. It then writes the size, the identifier, the data and zero padding up to a
 * 4-byte boundary.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfCommentRecordHandler : EmfRecordHandlerBase
{
  public override bool ReadRecord(
    ref EmfRecord record,
    BinaryReader reader,
    ReadContext context)
  {
    // Both integers are consumed here, so the chosen reader starts just after the identifier and
    // receives the two values as arguments.
    int recordSize = reader.ReadInt32();
    int identifier = reader.ReadInt32();
    // Identifier 0 goes to the spool reader, the two fixed values go to the EMF+ reader and
    // EmfCommentReader3, and any other value goes to EmfCommentReader2.
    switch (identifier)
    {
      case 0:
        return EmfCommentReader4.ReadSpoolComment(ref record, reader, recordSize, 0);
      case 726027589:
        return EmfPlusCommentHelper.ReadEmfPlusComment(ref record, reader, recordSize, 726027589, context);
      case 1128875079:
        return EmfCommentReader3.TryReadComment(ref record, reader, recordSize, 1128875079);
      default:
        return EmfCommentReader2.ReadComment(ref record, reader, recordSize, identifier);
    }
  }

  public override void WriteRecord(
    EmfRecord record,
    BinaryWriter writer,
    ConfigHolder config)
  {
    // The as cast gives null for a record of another type, and the switch on CommentIdentifier
    // then throws NullReferenceException.
    EmfCommentRecordType commentRecord = record as EmfCommentRecordType;
    byte[] array;
    int commentIdentifier = 0;
    MemoryStream output = new MemoryStream();
    using (BinaryWriter commentWriter = new BinaryWriter((Stream) output))
    {
      switch (commentRecord.CommentIdentifier)
      {
        case EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFPLUS:
          EmfPlusCommentHelper.WriteEmfPlusComment(record, commentWriter, config);
          // The record must be an EmfCommentEmfPlus here; otherwise the as cast yields null and
          // reading CommentIdentifier throws.
          commentIdentifier = (int) (record as EmfCommentEmfPlus).CommentIdentifier;
          config.Value = ContextState.Success;
          break;
        case EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_PUBLIC:
          config.Value = ContextState.NotSupported;
          break;
        case EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_EMFSPOOL:
          config.Value = ContextState.NotSupported;
          break;
        default:
          config.Value = ContextState.NotSupported;
          break;
      }
    }
    // Only the EMF+ branch sets Success here. Public, spool and unknown comments set NotSupported.
    // Nothing is written unless the state is Success.
    if (config.Value != ContextState.Success)
      return;
    // MemoryStream.ToArray still works after the using block has closed the stream.
    array = output.ToArray();
    // Pads the data to a multiple of 4: 10 bytes give 10 % 4 = 2, so 4 - 2 = 2 padding bytes; 12
    // bytes give 0 and no padding.
    int num2 = array.Length % 4;
    if (num2 != 0)
      num2 = 4 - num2;
    // The size covers data, padding and the 4-byte identifier but not the size field itself, so 10
    // data bytes write 10 + 2 + 4 = 16.
    writer.Write(array.Length + num2 + 4);
    writer.Write(commentIdentifier);
    writer.Write(array, 0, array.Length);
    if (num2 == 0)
      return;
    writer.Write(new byte[num2]);
  }
}
