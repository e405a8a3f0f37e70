/// <summary>
/// Saves a document record to the base stream: the image data if present, then the header, then
/// every record except embedded EMF ones. Each record is written as its header plus a payload from
/// the serializer registered for its type. The stream then seeks ahead to the record's declared
/// size in 16-bit words, so a short payload is padded by the seek. Overrunning the declared size,
/// an unregistered type, or a source that isn't a document record throws ParseFailedException.
/// </summary>
internal sealed class ObjectRecordWriter2 : RecordWriterBase
{
	public ObjectRecordWriter2(System.IO.Stream stream) : base(stream)
	{
	}
	public ObjectRecordWriter2(string path) : base(path)
	{
	}
	protected override void WriteObjectRecords(ImageSource source)
	{
		DocumentRecord document = source as DocumentRecord;
		if (document != null)
		{
			document.PrepareForSave();
			if (document.GetImageData() != null)
			{
				new ImageDataWriter().Write(document.GetImageData(), this.GetStream());
			}
			new RecordListWriter().Write(document.GetHeader(), this.GetStream());
			for (int index = 0; index < ((ImageSource)document).GetRecords().Count; index++)
			{
				if (((RecordBase4)((ImageSource)document).GetRecords()[index]).GetRecordType() != ItemFlags.WmfEmbeddedEmf)
				{
					RecordBase4 record = (RecordBase4)((ImageSource)document).GetRecords()[index];
					long remaining;
					ValueSerializer serializer = SerializerRegistry.GetSerializer(record.GetRecordType());
					if (serializer != null)
					{
						long start = this.GetStream().Position;
						ValueSerializer.WriteRecordHeader(record, this.GetStream());
						serializer.WritePayload(record, this.GetStream());
						remaining = start + record.GetSizeInWords() * 2u - this.GetStream().Position;
						if (remaining < 0L)
						{
							throw new ParseFailedException("Invalid value of record size");
						}
						if (remaining > 0L)
						{
							this.GetStream().Seek(remaining, System.IO.SeekOrigin.Current);
						}
					}
					else
					{
						throw new ParseFailedException("No handle for saving given record type: " + record.GetRecordType().ToString());
					}
				}
			}
			return;
		}
		throw new ParseFailedException("Can't save file. Unexpected format instance type.");
	}
}
