/*
 * Holds a record made of a header, payload and checksum block plus two optional blocks, and
 * converts it to and from an argument list. FromObject passes existing instances through, builds
 * one from an ArgumentList and rejects anything else. ReadFrom reads a list and then goes through
 * FromObject. ToEnvelope writes the three required parts in order and adds the optional blocks
 * under tags 0 and 1.
 */
using System;

internal sealed class EncodedRecord : Element
{
	private readonly RecordHeader2 header;

	private readonly RecordPayload payload;

	private readonly ChecksumBlock checksumBlock;

	private readonly ChecksumBlock auxBlock;

	private readonly MetaBlock metaBlock;

	public EncodedRecord(RecordHeader2 header, RecordPayload payload, ChecksumBlock checksumBlock, ChecksumBlock auxBlock, MetaBlock metaBlock)
	{
		this.header = header;
		this.payload = payload;
		this.checksumBlock = checksumBlock;
		this.auxBlock = auxBlock;
		this.metaBlock = metaBlock;
	}

	public EncodedRecord(ArgumentList args)
	{
		header = RecordHeader2.FromObject(args[0]);
		payload = RecordPayload.FromObject(args[1]);
		checksumBlock = (ChecksumBlock)args[2];
		// With five or more items, the fourth is read as the aux block and the fifth as the meta
		// block.
		if (args.Count() > 4)
		{
			auxBlock = ChecksumBlock.ReadFrom((RecordReader)args[3], true);
			metaBlock = MetaBlock.ReadFrom((RecordReader)args[4], true);
		}
		else if (args.Count() > 3)
		{
			RecordReader reader = (RecordReader)args[3];
			// With exactly four items, the tag decides which block is present: tag 0 is the aux
			// block, and any other tag is read as the meta block.
			if (reader.GetTagNo() == 0)
			{
				auxBlock = ChecksumBlock.ReadFrom(reader, true);
			}
			else
			{
				metaBlock = MetaBlock.ReadFrom(reader, true);
			}
		}
	}

	public static EncodedRecord ReadFrom(RecordReader reader, bool explicitly)
	{
		return FromObject(ArgumentList.ReadFrom(reader, explicitly));
	}

	public static EncodedRecord FromObject(object obj)
	{
		// A null input skips this branch and comes back as null.
		if (obj != null && !(obj is EncodedRecord))
		{
			if (obj is ArgumentList)
			{
				return new EncodedRecord((ArgumentList)obj);
			}
			throw new System.ArgumentException("unknown object in factory: " + Constants2.GetTypeName(obj), "obj");
		}
		return (EncodedRecord)obj;
	}

	public RecordHeader2 GetHeader()
	{
		return header;
	}

	public RecordPayload GetPayload()
	{
		return payload;
	}

	public ChecksumBlock GetChecksumBlock()
	{
		return checksumBlock;
	}

	public ChecksumBlock GetAuxBlock()
	{
		return auxBlock;
	}

	public MetaBlock GetMetaBlock()
	{
		return metaBlock;
	}

	public override ArgumentListBase ToEnvelope()
	{
		ItemSource items = new ItemSource(new Element[3] { header, payload, checksumBlock });
		// Tags 0 and 1 here match the tag check in the list constructor.
		items.AddTagged(true, 0, auxBlock);
		items.AddTagged(true, 1, metaBlock);
		return new EnvelopeWriter(items);
	}
}
